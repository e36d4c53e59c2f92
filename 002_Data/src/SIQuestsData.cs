/*
 * Works like the achievement store but keyed by quest id. Unknown ids read as 0, SetValue
 * overwrites, getQuestIds returns a new list of keys, and GetQuestsProgress hands out the live
 * dictionary.
 */
using System.Collections.Generic;

public class SIQuestsData
{
	private Dictionary<string, int> 			m_questProgress;

	public SIQuestsData()
	{
		m_questProgress = new Dictionary<string, int>();
	}

	public int GetValue(string achievementId)
	{
		int value; 
		if (m_questProgress.TryGetValue(achievementId, out value))
		{
			return value;
		}

		return 0;
	}

	public List<string> getQuestIds()
	{
		return new List<string>(m_questProgress.Keys);
	}

	public void SetValue(string achievementId, int value)
	{
		m_questProgress[achievementId] = value;
	}

	public Dictionary<string, int> GetQuestsProgress()
	{
		return m_questProgress;
	}
}
