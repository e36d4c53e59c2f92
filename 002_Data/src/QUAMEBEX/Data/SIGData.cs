using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Levelup;
using Soomla.Profile;

namespace QUAMEBEX.Data
{
    public class SIDataOptions
    {
		protected SIPurchaseOptions	m_purchaseOptions;
		protected SILevelsOptions m_levelsOptions;
		protected SISyncOptions m_syncOptions;
		protected SIProfileOptions m_profileOptions;

		public SIDataOptions()
		{
			m_purchaseOptions = new SIPurchaseOptions();
			m_levelsOptions = new SILevelsOptions();
			m_syncOptions = new SISyncOptions();
			m_profileOptions = new SIProfileOptions();
		}

		public SIPurchaseOptions purchaseOptions {
			get { return m_purchaseOptions; }
			set { m_purchaseOptions = value; }
		}

		public SILevelsOptions levelsOptions {
			get { return m_levelsOptions; }
			set { m_levelsOptions = value; }
		}

		public SISyncOptions syncOptions {
			get { return m_syncOptions; }
			set { m_syncOptions = value; }
		}

		public SIProfileOptions profileOptions {
			get { return m_profileOptions; }
			set { m_profileOptions = value; }
		}
    }


	public class SILevelsOptions: SIModuleOptions
	{
		private List<SIGDataWorld> m_worlds;
		private List<SIGDataLevel> m_levels;
		private List<SIGDataMission> m_missions;
		private List<SIGDataReward> m_rewards;
		private List<SIGDataScore> m_scores;

		public SILevelsOptions()
		{
			m_worlds = new List<SIGDataWorld>();
			m_levels = new List<SIGDataLevel>();
			m_missions = new List<SIGDataMission>();
			m_rewards = new List<SIGDataReward>();
			m_scores = new List<SIGDataScore>();
		}

		//
		// Getters
		//
		public List<SIGDataWorld> GetWorlds() { return m_worlds; }
		public List<SIGDataLevel> GetLevels() { return m_levels; }
		public List<SIGDataMission> GetMissions() { return m_missions; }
		public List<SIGDataReward> GetRewards() { return m_rewards; }
		public List<SIGDataScore> GetScores() { return m_scores; }

		//
		// Adders
		//
		public bool AddWorld(SIGDataWorld world)
		{
			if (m_worlds.Contains(world)) return false;
			m_worlds.Add(world);
			return true;
		}

		public bool AddLevel(SIGDataLevel level)
		{
			if (m_levels.Contains(level)) return false;
			m_levels.Add(level);
			return true;
		}

		public bool AddMission(SIGDataMission mission)
		{
			if (m_missions.Contains(mission)) return false;
			m_missions.Add(mission);
			return true;
		}

		public bool AddReward(SIGDataReward reward)
		{
			if (m_rewards.Contains(reward)) return false;
			m_rewards.Add(reward);
			return true;
		}

		public bool AddScore(SIGDataScore score)
		{
			if (m_scores.Contains(score)) return false;
			m_scores.Add(score);
			return true;
		}

		public World GetInitialWorld() {
			if(m_worlds.Count > 0) {
				return m_worlds[0].world;
			}
			return null;
		}

		public void Reset() {
			foreach (SIGDataWorld d in m_worlds) {
				d.Reset();
			}
			foreach (SIGDataLevel d in m_levels) {
				d.Reset();
			}
			foreach (SIGDataMission d in m_missions) {
				d.Reset();
			}
			foreach (SIGDataReward d in m_rewards) {
				d.Reset();
			}
			foreach (SIGDataScore d in m_scores) {
				d.Reset();
			}
		}

		//
		// Getters by ID
		//
		public SIGDataWorld GetWorldById(string id) {
			foreach (SIGDataWorld d in m_worlds) {
				if(d.id == id) return d;
			}
			return null;
		}

		public SIGDataLevel GetLevelById(string id) {
			foreach (SIGDataLevel d in m_levels) {
				if(d.id == id) return d;
			}
			return null;
		}

		public SIGDataMission GetMissionById(string id) {
			foreach (SIGDataMission d in m_missions) {
				if(d.id == id) return d;
			}
			return null;
		}
		
		public SIGDataReward GetRewardById(string id) {
			foreach (SIGDataReward d in m_rewards) {
				if(d.id == id) return d;
			}
			return null;
		}

		public SIGDataScore GetScoreById(string id) {
			foreach (SIGDataScore d in m_scores) {
				if(d.id == id) return d;
			}
			return null;
		}
	}
}
