/*
 * Remembers, per path and segment, how many times in a row the player has got through each
 * segment: MapManager reports every segment the player reaches, and GameLogic reports the one the
 * player dies in, which ends its streak. The streaks are kept in the player's data file
 * (SaveDataManager writes them under their keys, LoadDataManager reads them back), and the death
 * event of the analytics names the path with PathName.
 */
using System.Collections.Generic;

public class UserSegmentData {

	private static UserSegmentData m_instance;

	// Streak per key; a key is the path name and the segment name joined by an underscore, so it
	// can name an XML element.
	private Dictionary<string, int> m_streaks;

	public static UserSegmentData getInstance() {
		if(m_instance == null) {
			m_instance = new UserSegmentData();
		}
		return m_instance;
	}

	private UserSegmentData() {
		m_streaks = new Dictionary<string, int>();
	}

	public static string PathName(MapType mapType) {
		return mapType.ToString();
	}

	/// <summary>
	/// The player got through the segment once more.
	/// </summary>
	public void finishSegment(MapManager.SegmentInfo segment, MapType mapType) {
		if(!IsSegment(segment)) {
			return;
		}
		string key = GetKey(segment, mapType);
		setStreak(key, getStreak(key) + 1);
	}

	/// <summary>
	/// The player died in the segment: its streak starts again.
	/// </summary>
	public void segmentFailed(MapManager.SegmentInfo segment, MapType mapType) {
		if(!IsSegment(segment)) {
			return;
		}
		setStreak(GetKey(segment, mapType), 0);
	}

	public int getStreak(MapManager.SegmentInfo segment, MapType mapType) {
		if(!IsSegment(segment)) {
			return 0;
		}
		return getStreak(GetKey(segment, mapType));
	}

	public int getStreak(string key) {
		int streak;
		if(m_streaks.TryGetValue(key, out streak)) {
			return streak;
		}
		return 0;
	}

	public void setStreak(string key, int streak) {
		m_streaks[key] = streak;
	}

	public List<string> getKeys() {
		return new List<string>(m_streaks.Keys);
	}

	private static bool IsSegment(MapManager.SegmentInfo segment) {
		return segment != null && !string.IsNullOrEmpty(segment.name);
	}

	private static string GetKey(MapManager.SegmentInfo segment, MapType mapType) {
		return PathName(mapType) + "_" + segment.name;
	}
}
