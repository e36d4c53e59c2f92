/// <summary>
/// Two shadow targets, where SKATEBOARD is 0 and therefore the default value.
/// </summary>
public enum BlobShadowTargetType
{
	SKATEBOARD,
	TORSO
}
