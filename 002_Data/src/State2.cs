/// <summary>
/// Three run phases, where preRun is 0 and therefore the default.
/// </summary>
public enum State2
{
	preRun,
	run,
	died
}
