/*
 * The platform's game service (Game Center, Google Play Games) through Unity's Social API:
 * signing in and out, achievements, the high-score leaderboard and the quest events. Achievement
 * progress and quest event counts are kept here whether or not the player is signed in; the
 * achievement progress is saved with the game data (GameDataManager) and is reported to the
 * service once signed in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SISocialManager
{
	private static SISocialManager m_instance = null;

	public event Action<int> OnAuthenticationStarted;
	public event Action<bool, int> OnAuthenticationDone;

	private SIAchievementsData m_achievementsData = new SIAchievementsData();
	private SIQuestsData m_questsData = new SIQuestsData();
	private int m_connectId = 0;
	private bool m_signedOut = false;

	// Steps needed to unlock each achievement.
	private static readonly Dictionary<SocialAchievements, int> AchievementSteps = new Dictionary<SocialAchievements, int>
	{
		{ SocialAchievements.Reincarnate1, 1 },
		{ SocialAchievements.Buffalo, 1 },
		{ SocialAchievements.Eagle, 1 },
		{ SocialAchievements.Wolf, 1 },
		{ SocialAchievements.WarriorBadge, 1 },
	};

	public static SISocialManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new SISocialManager();
			}
			return m_instance;
		}
	}

	#region Connection
	public bool IsSupported()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
	}

	public bool IsConnected()
	{
		return !m_signedOut && Social.localUser.authenticated;
	}

	public void Connect()
	{
		m_signedOut = false;
		int connectId = ++m_connectId;
		if (OnAuthenticationStarted != null)
		{
			OnAuthenticationStarted(connectId);
		}

		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				ReportAllAchievements();
			}
			if (OnAuthenticationDone != null)
			{
				OnAuthenticationDone(success, connectId);
			}
		});
	}

	public void Disconnect()
	{
		m_signedOut = true;
	}
	#endregion

	#region Achievements
	public void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}

	public void IncrementAchievement(SocialAchievements achievement, int steps)
	{
		string id = GetAchievementId(achievement);
		m_achievementsData.SetValue(id, m_achievementsData.GetValue(id) + steps);

		if (IsConnected())
		{
			ReportAchievement(achievement);
		}
	}

	public SIAchievementsData GetAchievementsData()
	{
		return m_achievementsData;
	}

	public void SetAchievementsData(SIAchievementsData data)
	{
		m_achievementsData = data;
	}

	private void ReportAllAchievements()
	{
		foreach (SocialAchievements achievement in AchievementSteps.Keys)
		{
			if (m_achievementsData.GetValue(GetAchievementId(achievement)) > 0)
			{
				ReportAchievement(achievement);
			}
		}
	}

	private void ReportAchievement(SocialAchievements achievement)
	{
		string id = GetAchievementId(achievement);
		double progress = Math.Min(100.0, 100.0 * m_achievementsData.GetValue(id) / AchievementSteps[achievement]);
		Social.ReportProgress(id, progress, success => { });
	}

	private static string GetAchievementId(SocialAchievements achievement)
	{
		switch (achievement)
		{
			case SocialAchievements.Buffalo:
				return GPGSIds.achievement_buffalo;
			case SocialAchievements.Eagle:
				return GPGSIds.achievement_eagle;
			case SocialAchievements.Wolf:
				return GPGSIds.achievement_wolf;
			case SocialAchievements.WarriorBadge:
				return GPGSIds.achievement_warrior_badge;
			default:
				return GPGSIds.achievement_reincarnate;
		}
	}
	#endregion

	#region Leaderboards
	public void ReportLeaderboard(SocialLeaderboards leaderboard, int score)
	{
		if (IsConnected())
		{
			Social.ReportScore(score, GPGSIds.leaderboard_high_score, success => { });
		}
	}
	#endregion

	#region Quests
	/// <summary>
	/// The quests are run by the game service, which says when one is accepted or completed
	/// (EventServer.QuestAccepted/QuestCompleted); this only counts the events that advance them.
	/// </summary>
	public void ShowQuestUI()
	{
		Debug.Log("SISocialManager: quests are shown by the game service");
	}

	public void IncrementQuestEvent(string eventId, int amount)
	{
		m_questsData.SetValue(eventId, m_questsData.GetValue(eventId) + amount);
	}
	#endregion
}
