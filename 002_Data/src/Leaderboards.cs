/*
 * The friends leaderboards, one per path. Publishing sends the player's best distances (and crystal
 * level) to the backend; refreshing fetches the Facebook friends' scores, which end up in the
 * contacts of the social login module. GetLeaderboardsForPath ranks those contacts for a path.
 * Added to the GameLogic object at start.
 */
using UnityEngine;
using System.Collections.Generic;
using QUAMEBEX.Data;

public class Leaderboards : MonoBehaviour
{
	private const string LevelKey = "level";

	private bool m_loaded;

	public bool loaded
	{
		get { return m_loaded; }
	}

	/// <summary>
	/// The backend's score name of the best distance on a path.
	/// </summary>
	public static string GetScoreKey(MapType mapType)
	{
		return "best_distance_" + mapType.ToString().ToLower();
	}

	public static void PublishLeaderboards()
	{
		SIGManager.syncModule.PublishLeaderboards();
	}

	public static void RefreshLeaderboards()
	{
		SIGManager.syncModule.RefreshLeaderboards(false);
	}

	/// <summary>
	/// The player and the Facebook friends, best distance on the path first.
	/// </summary>
	public List<LeaderboardItem> GetLeaderboardsForPath(MapType mapType)
	{
		List<LeaderboardItem> items = new List<LeaderboardItem>();
		SIProfileOptions profileOptions = SIGManager.authModule.GetOptions();
		if (profileOptions == null)
		{
			return items;
		}

		string scoreKey = GetScoreKey(mapType);
		GameLogic gameLogic = GameLogic.GetInstance();
		foreach (QUAMEBEXDataContact contact in profileOptions.GetFacebookContacts())
		{
			LeaderboardItem item = new LeaderboardItem();
			item.name = contact.name;
			item.avatar = contact.avatar;
			item.facebookId = contact.id;
			item.isCurrentPlayer = contact.isCurrentPlayer;
			item.score = (int)GlobalFunctions.ConvertStringToFloat(contact.GetScore(scoreKey));
			item.level = (int)GlobalFunctions.ConvertStringToFloat(contact.GetScore(LevelKey));

			if (item.isCurrentPlayer)
			{
				// The player's own scores may be newer here than on the server.
				item.score = Mathf.Max(item.score, gameLogic.gameDataManager.GetBestDistanceForPath(mapType));
				item.level = gameLogic.ItemManager.GetCurrentCrystalLevel();
			}
			items.Add(item);
		}

		items.Sort((a, b) => b.score.CompareTo(a.score));
		for (int i = 0; i < items.Count; i++)
		{
			items[i].rank = i + 1;
		}
		return items;
	}

	void OnEnable()
	{
		SIServer.OnLeaderboardsRefreshed += OnLeaderboardsRefreshed;
	}

	void OnDisable()
	{
		SIServer.OnLeaderboardsRefreshed -= OnLeaderboardsRefreshed;
	}

	private void OnLeaderboardsRefreshed(bool saveData)
	{
		m_loaded = true;
	}
}
