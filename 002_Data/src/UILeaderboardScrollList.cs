/*
 * Builds the leaderboard for one path from pooled rows cloned off a hidden template. Each update
 * hides every pooled row, then shows one row per listed entry, skipping zero-score entries of
 * other players, and clones a new row only when the pool runs short.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILeaderboardScrollList : MonoBehaviour
{
	public MapType m_path;
	public UILeaderboardItem m_baseItem;

	private List<UILeaderboardItem> m_uiItems;
	
	public void UpdateItems()
	{
		if(m_uiItems == null)
		{
			m_uiItems = new List<UILeaderboardItem>();
			// Done on the first update only, so the template never shows as a row.
			m_baseItem.gameObject.SetActive(false);
		}

		List<LeaderboardItem> m_items = GameLogic.GetInstance().leaderboards.GetLeaderboardsForPath(m_path);

		for(int i = 0; i < m_uiItems.Count; i++)
		{
			m_uiItems[i].gameObject.SetActive(false);
		}

		if(m_items.Count > 0)
		{
			int rankCounter = 0;
			for (int i = 0; i < m_items.Count; i++)
			{
				LeaderboardItem m_data = m_items[i];

				if(m_data.score == 0 && m_data.isCurrentPlayer == false)
					continue;

				UILeaderboardItem m_uiItem = null;

				// rankCounter counts shown rows, so skipped entries do not use up pool slots.
				if(rankCounter < m_uiItems.Count)
				{
					m_uiItem = m_uiItems[rankCounter];
				}	
				else
				{
					GameObject item = Instantiate(m_baseItem.gameObject, Vector3.zero, Quaternion.identity) as GameObject;

					m_uiItem = item.GetComponent<UILeaderboardItem>();
					m_uiItem.transform.SetParent(transform, false);
					m_uiItems.Add(m_uiItem);
				}

				m_uiItem.gameObject.SetActive(true);
				rankCounter++;

				m_uiItem.UpdateItem(m_data);
			}
		}
	}

	void OnEnable()
	{
	}
}
