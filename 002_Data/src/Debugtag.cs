/// <summary>
/// Each value is a distinct power of two, so tags combine as bit masks, for example Audio | Store
/// gives 0x480.
/// </summary>
public enum DebugTag
{
	Untagged = 1,
	Info = 2,
	Alex = 4,
	Angel = 8,
	Ari = 0x10,
	Roger = 0x20,
	Javi = 0x40,
	Audio = 0x80,
	FTE = 0x100,
	StateMachine = 0x200,
	Store = 0x400,
	Sync = 0x800,
	MapManager = 0x1000,
	Missions = 0x2000,
	TVOS = 0x4000,
	Notifications = 0x8000,
	Ads = 0x10000
}
