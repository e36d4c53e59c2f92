/// <summary>
/// A single callback that receives the GenericMission which has just completed.
/// </summary>
public interface IMissionCompleted
{
	void OnMissionComplete(GenericMission mission);
}
