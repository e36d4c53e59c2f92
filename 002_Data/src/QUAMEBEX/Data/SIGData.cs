/*
 * Holds the game's data configuration: one options object per module (purchases, levels, sync,
 * profile) and, for levels, a registry of world, level, mission, reward and score entries. Entries
 * are added through adders that reject duplicates, found by a linear search on their id, and reset
 * all together. The first world added becomes the initial world.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Levelup;
using Soomla.Profile;

namespace QUAMEBEX.Data
{
    /// <summary>
    /// The constructor fills all four options, so the getters return null only if a setter has
    /// assigned null.
    /// </summary>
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


	/// <summary>
	/// Keeps five separate lists in insertion order; index 0 of m_worlds has a special meaning in
	/// GetInitialWorld.
	/// </summary>
	public class SILevelsOptions: SIModuleOptions
	{
		private List<QUAMEBEXDataWorld> m_worlds;
		private List<QUAMEBEXDataLevel> m_levels;
		private List<QUAMEBEXDataMission> m_missions;
		private List<QUAMEBEXDataReward> m_rewards;
		private List<QUAMEBEXDataScore> m_scores;

		public SILevelsOptions()
		{
			m_worlds = new List<QUAMEBEXDataWorld>();
			m_levels = new List<QUAMEBEXDataLevel>();
			m_missions = new List<QUAMEBEXDataMission>();
			m_rewards = new List<QUAMEBEXDataReward>();
			m_scores = new List<QUAMEBEXDataScore>();
		}

		//
		// Getters
		//
		public List<QUAMEBEXDataWorld> GetWorlds() { return m_worlds; }
		/// <summary>
		/// Getters return the live lists, so anything a caller adds to them bypasses the duplicate
		/// check in the adders.
		/// </summary>
		public List<QUAMEBEXDataLevel> GetLevels() { return m_levels; }
		public List<QUAMEBEXDataMission> GetMissions() { return m_missions; }
		public List<QUAMEBEXDataReward> GetRewards() { return m_rewards; }
		public List<QUAMEBEXDataScore> GetScores() { return m_scores; }

		//
		// Adders
		//
		public bool AddWorld(QUAMEBEXDataWorld world)
		{
			// Returns false and leaves the list unchanged when List.Contains finds an equal entry;
			// otherwise appends and returns true. The same pattern holds for the other four
			// adders.
			if (m_worlds.Contains(world)) return false;
			m_worlds.Add(world);
			return true;
		}

		public bool AddLevel(QUAMEBEXDataLevel level)
		{
			if (m_levels.Contains(level)) return false;
			m_levels.Add(level);
			return true;
		}

		public bool AddMission(QUAMEBEXDataMission mission)
		{
			if (m_missions.Contains(mission)) return false;
			m_missions.Add(mission);
			return true;
		}

		public bool AddReward(QUAMEBEXDataReward reward)
		{
			if (m_rewards.Contains(reward)) return false;
			m_rewards.Add(reward);
			return true;
		}

		public bool AddScore(QUAMEBEXDataScore score)
		{
			if (m_scores.Contains(score)) return false;
			m_scores.Add(score);
			return true;
		}

		/// <summary>
		/// The earliest added world is the initial one: after AddWorld(a) then AddWorld(b) this
		/// returns a.world. It returns null while no world has been added.
		/// </summary>
		public World GetInitialWorld() {
			if(m_worlds.Count > 0) {
				return m_worlds[0].world;
			}
			return null;
		}

		/// <summary>
		/// Calls Reset on every entry, in the order worlds, levels, missions, rewards, scores; the
		/// lists keep their entries.
		/// </summary>
		public void Reset() {
			foreach (QUAMEBEXDataWorld d in m_worlds) {
				d.Reset();
			}
			foreach (QUAMEBEXDataLevel d in m_levels) {
				d.Reset();
			}
			foreach (QUAMEBEXDataMission d in m_missions) {
				d.Reset();
			}
			foreach (QUAMEBEXDataReward d in m_rewards) {
				d.Reset();
			}
			foreach (QUAMEBEXDataScore d in m_scores) {
				d.Reset();
			}
		}

		//
		// Getters by ID
		//
		public QUAMEBEXDataWorld GetWorldById(string id) {
			// Linear scan comparing ids by string value. The adders check for equal objects, not
			// equal ids, so if two entries share an id the earlier one wins; null when none
			// matches.
			foreach (QUAMEBEXDataWorld d in m_worlds) {
				if(d.id == id) return d;
			}
			return null;
		}

		public QUAMEBEXDataLevel GetLevelById(string id) {
			foreach (QUAMEBEXDataLevel d in m_levels) {
				if(d.id == id) return d;
			}
			return null;
		}

		public QUAMEBEXDataMission GetMissionById(string id) {
			foreach (QUAMEBEXDataMission d in m_missions) {
				if(d.id == id) return d;
			}
			return null;
		}
		
		public QUAMEBEXDataReward GetRewardById(string id) {
			foreach (QUAMEBEXDataReward d in m_rewards) {
				if(d.id == id) return d;
			}
			return null;
		}

		public QUAMEBEXDataScore GetScoreById(string id) {
			foreach (QUAMEBEXDataScore d in m_scores) {
				if(d.id == id) return d;
			}
			return null;
		}
	}
}
