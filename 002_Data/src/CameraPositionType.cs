/// <summary>
/// Three camera placements, with MAIN_MENU as 0 and so the default.
/// </summary>
public enum CameraPositionType
{
	MAIN_MENU,
	DEFAULT_GAMEPLAY,
	TUNNEL_GAMEPLAY
}
