// Stand-in for the Soomla level-up plug-in (worlds, levels, scores, gates, missions), written for this game's
// headless build from the game's callers (SILevelsModule, SIGData, QUAMEBEXData*, SISoomlaLevelUpEventHandler).
// Completion, records and forced gates are kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Levelup
{
	public static class LevelUpEvents
	{
		public static Action OnLevelUpInitialized = delegate { };
		public static Action<World> OnWorldCompleted = delegate { };
		public static Action<World> OnWorldAssignedReward = delegate { };
		public static Action<World, string> OnLastCompletedInnerWorldChanged = delegate { };
		public static Action<Level> OnLevelStarted = delegate { };
		public static Action<Level> OnLevelEnded = delegate { };
		public static Action<Score> OnScoreRecordReached = delegate { };
		public static Action<Score> OnScoreRecordChanged = delegate { };
		public static Action<Score> OnLatestScoreChanged = delegate { };
		public static Action<Gate> OnGateOpened = delegate { };
		public static Action<Gate> OnGateClosed = delegate { };
		public static Action<Mission> OnMissionCompleted = delegate { };
		public static Action<Mission> OnMissionCompletionRevoked = delegate { };
	}

	public static class SoomlaLevelUp
	{
		public static World InitialWorld;

		public static void Initialize(World initialWorld)
		{
			InitialWorld = initialWorld;
			LevelUpEvents.OnLevelUpInitialized();
		}

		public static World GetWorld(string worldId) { return InitialWorld == null ? null : InitialWorld.Find(worldId); }

		public static int GetLevelCountInWorld(World world) { return world.InnerWorldsList.FindAll(w => w is Level).Count; }

		// a mission whose gate has opened (its world completed) is complete, and gives its rewards
		internal static void CheckMissions(World world)
		{
			if (world == null)
				return;
			foreach (Mission m in world.Missions)
				if (!m.IsCompleted() && m.Gate != null && m.Gate.IsOpen())
					m.ForceComplete();
			foreach (World inner in world.InnerWorldsList)
				CheckMissions(inner);
		}
	}

	public class World : SoomlaEntity
	{
		public Gate Gate;
		public World ParentWorld;
		public List<World> InnerWorldsList = new List<World>();
		public List<Mission> Missions = new List<Mission>();
		public Dictionary<string, Score> Scores = new Dictionary<string, Score>();

		public World(string id) : base(id) { }

		public void AddInnerWorld(World world)
		{
			world.ParentWorld = this;
			InnerWorldsList.Add(world);
		}

		public void AddMission(Mission mission) { Missions.Add(mission); }
		public void AddScore(Score score) { Scores[score.ID] = score; }

		internal World Find(string worldId)
		{
			if (ID == worldId)
				return this;
			foreach (World inner in InnerWorldsList)
			{
				World found = inner.Find(worldId);
				if (found != null)
					return found;
			}
			return null;
		}

		public bool CanStart() { return Gate == null || Gate.IsOpen(); }

		public bool IsCompleted() { return WorldStorage.IsCompleted(ID); }

		public void SetCompleted(bool completed)
		{
			bool was = IsCompleted();
			WorldStorage.SetCompleted(ID, completed);
			if (!completed || was)
				return;
			LevelUpEvents.OnWorldCompleted(this);
			if (ParentWorld != null)
				LevelUpEvents.OnLastCompletedInnerWorldChanged(ParentWorld, ID);
			SoomlaLevelUp.CheckMissions(SoomlaLevelUp.InitialWorld);
		}

		public void SetScoreValue(string id, double scoreVal)
		{
			if (Scores.ContainsKey(id))
				Scores[id].SetTempScore(scoreVal);
		}

		public void ResetScores(bool save)
		{
			foreach (Score score in Scores.Values)
				score.Reset(save);
		}

		public Dictionary<string, double> GetRecordScores()
		{
			Dictionary<string, double> records = new Dictionary<string, double>();
			foreach (Score score in Scores.Values)
				records[score.ID] = score.Record;
			return records;
		}
	}

	static class WorldStorage
	{
		static string Key(string worldId) { return "soomla.levelup.worlds." + worldId + ".completed"; }

		public static bool IsCompleted(string worldId) { return KeyValueStorage.GetBool(Key(worldId)); }
		public static void SetCompleted(string worldId, bool completed) { KeyValueStorage.SetBool(Key(worldId), completed); }
	}

	// A world that is played: started, paused, ended.
	public class Level : World
	{
		enum State { Idle, Running, Paused, Ended }

		State m_state = State.Idle;

		public Level(string id) : base(id) { }

		/// <summary>
		/// Unlike Soomla's Level, which counts starts and plays in storage and keeps the play
		/// duration, this stub records no start count and times nothing.
		/// </summary>
		public bool Start()
		{
			if (m_state == State.Paused)
			{
				m_state = State.Running;
				return true;
			}
			if (!CanStart())
				return false;
			m_state = State.Running;
			LevelUpEvents.OnLevelStarted(this);
			return true;
		}

		public void Pause()
		{
			if (m_state == State.Running)
				m_state = State.Paused;
		}

		// a completed run saves its scores; another one drops them
		public void End(bool completed) { Finish(completed, completed); }

		public void Restart(bool dropScores)
		{
			if (m_state == State.Running || m_state == State.Paused)
				Finish(false, !dropScores);
			Start();
		}

		void Finish(bool completed, bool saveScores)
		{
			if (m_state != State.Running && m_state != State.Paused)
				return;
			m_state = State.Ended;
			ResetScores(saveScores);
			LevelUpEvents.OnLevelEnded(this);
			if (completed)
				SetCompleted(true);
		}
	}

	// A score of a run (temp), starting at 0, with the best saved one (record) kept.
	public class Score : SoomlaEntity
	{
		public bool HigherBetter;
		double m_temp;

		public Score(string id, string name, bool higherBetter) : base(id) { HigherBetter = higherBetter; }

		public double Record { get { return ScoreStorage.GetRecordScore(this); } }

		bool Beats(double a, double b) { return HigherBetter ? a > b : a < b; }

		public double GetTempScore() { return m_temp; }

		public void SetTempScore(double score)
		{
			bool had = ScoreStorage.HasRecord(this) && Beats(m_temp, Record);
			m_temp = score;
			if (!had && ScoreStorage.HasRecord(this) && Beats(m_temp, Record))
				LevelUpEvents.OnScoreRecordReached(this);
		}

		// save = the run's score is announced as the latest, and becomes the record when it beats it; the run starts over
		public void Reset(bool save)
		{
			if (save)
			{
				// Unlike Soomla, whose score storage also saves the latest score, this stub
				// announces the latest score but does not save it.
				LevelUpEvents.OnLatestScoreChanged(this);
				if (!ScoreStorage.HasRecord(this) || Beats(m_temp, Record))
					ScoreStorage.SetRecordScore(this, m_temp);
			}
			m_temp = 0;
		}
	}

	public static class ScoreStorage
	{
		static string Key(Score score, string what) { return "soomla.levelup.scores." + score.ID + "." + what; }

		internal static bool HasRecord(Score score) { return KeyValueStorage.GetValue(Key(score, "record")) != null; }
		public static double GetRecordScore(Score score) { return KeyValueStorage.GetDouble(Key(score, "record")); }

		public static void SetRecordScore(Score score, double record)
		{
			KeyValueStorage.SetDouble(Key(score, "record"), record);
			LevelUpEvents.OnScoreRecordChanged(score);
		}
	}

	// Open when its condition holds, or when forced open.
	public abstract class Gate : SoomlaEntity
	{
		protected Gate(string id) : base(id) { }

		string ForcedKey { get { return "soomla.levelup.gates." + ID + ".forced"; } }

		protected abstract bool CanOpen();

		/// <summary>
		/// Unlike Soomla, which keeps a gate's open state in storage once the gate opens, this stub
		/// checks the gate's condition again on every call, so a gate that is not forced closes
		/// again when its condition stops holding.
		/// </summary>
		public bool IsOpen() { return KeyValueStorage.GetBool(ForcedKey) || CanOpen(); }

		public void ForceOpen(bool open)
		{
			KeyValueStorage.SetBool(ForcedKey, open);
			if (open)
				LevelUpEvents.OnGateOpened(this);
			else
				LevelUpEvents.OnGateClosed(this);
		}
	}

	public class WorldCompletionGate : Gate
	{
		public string AssociatedWorldId;

		public WorldCompletionGate(string id, string associatedWorldId) : base(id) { AssociatedWorldId = associatedWorldId; }

		protected override bool CanOpen() { return WorldStorage.IsCompleted(AssociatedWorldId); }
	}

	public class BalanceGate : Gate
	{
		public string AssociatedItemId;
		public int DesiredBalance;

		public BalanceGate(string id, string associatedItemId, int desiredBalance) : base(id)
		{
			AssociatedItemId = associatedItemId;
			DesiredBalance = desiredBalance;
		}

		protected override bool CanOpen() { return StoreInventory.GetItemBalance(AssociatedItemId) >= DesiredBalance; }
	}

	// Open when all its gates are.
	public class GatesListAND : Gate
	{
		public List<Gate> Gates;

		public GatesListAND(string id, List<Gate> gates) : base(id) { Gates = gates; }

		protected override bool CanOpen() { return Gates.TrueForAll(g => g.IsOpen()); }
	}

	// Complete once its gate opens (or when forced); completing gives its rewards.
	public abstract class Mission : SoomlaEntity
	{
		public Gate Gate;
		public List<Reward> Rewards;

		protected Mission(string id, string name, List<Reward> rewards) : base(id) { Rewards = rewards ?? new List<Reward>(); }

		public bool IsCompleted() { return MissionStorage.IsCompleted(this); }

		public void ForceComplete()
		{
			if (IsCompleted())
				return;
			MissionStorage.SetCompleted(this, true);
			foreach (Reward reward in Rewards)
				reward.Give();
		}
	}

	public class WorldCompletionMission : Mission
	{
		public WorldCompletionMission(string id, string name, List<Reward> rewards, string associatedWorldId) : base(id, name, rewards)
		{
			Gate = new WorldCompletionGate(id + "_gate", associatedWorldId);
		}
	}

	public static class MissionStorage
	{
		static string Key(Mission mission) { return "soomla.levelup.missions." + mission.ID + ".completed"; }

		public static bool IsCompleted(Mission mission) { return KeyValueStorage.GetBool(Key(mission)); }

		public static void SetCompleted(Mission mission, bool completed)
		{
			KeyValueStorage.SetBool(Key(mission), completed);
			if (completed)
				LevelUpEvents.OnMissionCompleted(mission);
			else
				LevelUpEvents.OnMissionCompletionRevoked(mission);
		}
	}
}
