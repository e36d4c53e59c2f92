/// <summary>
/// Seven notification identifiers numbered 0 to 6, with no count member.
/// </summary>
public enum LocalNotificationId
{
	Retention1,
	Retention2,
	Retention3,
	Retention4,
	Retention5,
	SeedGrow,
	Bucket
}
