/*
 * Keeps an in-memory map from achievement id to an integer progress value. An id that was never
 * set reads as 0, and SetValue adds a new entry or overwrites an existing one.
 */
using System.Collections.Generic;

public class SIAchievementsData
{
	private Dictionary<string, int> 			m_achievementProgress;

	public SIAchievementsData()
	{
		m_achievementProgress = new Dictionary<string, int>();
	}

	public int GetValue(string achievementId)
	{
		int value; 
		if (m_achievementProgress.TryGetValue(achievementId, out value))
		{
			return value;
		}

		return 0;
	}

	public List<string> getAchievementIds()
	{
		// Copies the keys into a new list, so the caller can change progress while iterating that
		// list.
		return new List<string>(m_achievementProgress.Keys);
	}

	public void SetValue(string achievementId, int value)
	{
		m_achievementProgress[achievementId] = value;
	}

	public Dictionary<string, int> GetAchievementsProgress()
	{
		// Returns the live dictionary, not a copy, so edits made through it show up in GetValue
		// and getAchievementIds.
		return m_achievementProgress;
	}
}
