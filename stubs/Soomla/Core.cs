// Stand-in for the Soomla store plug-in's core (key-value storage, rewards and their schedules, core events),
// written for this game's headless build from the game's callers (QUAMEBEXDataReward*, SILevelsModule,
// SISoomlaLevelUpEventHandler). Everything it keeps lives in PlayerPrefs, so it outlives the session.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla
{
	public abstract class SoomlaEntity
	{
		public string ID;

		protected SoomlaEntity(string id) { ID = id; }
	}

	// Keys and values saved in PlayerPrefs (whose stand-in writes its file on every change).
	public static class KeyValueStorage
	{
		public static string GetValue(string key) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null; }
		public static void SetValue(string key, string val) { PlayerPrefs.SetString(key, val); }
		public static void DeleteKeyValue(string key) { PlayerPrefs.DeleteKey(key); }

		internal static int GetInt(string key)
		{
			int v;
			return int.TryParse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
		internal static void SetInt(string key, int val) { SetValue(key, val.ToString(CultureInfo.InvariantCulture)); }
		internal static double GetDouble(string key)
		{
			double v;
			return double.TryParse(GetValue(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
		}
		internal static void SetDouble(string key, double val) { SetValue(key, val.ToString("R", CultureInfo.InvariantCulture)); }
		internal static bool GetBool(string key) { return GetValue(key) == "true"; }
		internal static void SetBool(string key, bool val) { if (val) SetValue(key, "true"); else DeleteKeyValue(key); }
	}

	public static class CoreEvents
	{
		public static Action<Reward> OnRewardGiven = delegate { };
		public static Action<Reward> OnRewardTaken = delegate { };
	}

	// How many times a reward may be given; 0 means without limit.
	public class Schedule
	{
		public int ActivationLimit;

		public Schedule(int activationLimit) { ActivationLimit = activationLimit; }

		public static Schedule AnyTimeUnLimited() { return new Schedule(0); }
		public bool Approve(int activationTimes) { return ActivationLimit < 1 || activationTimes < ActivationLimit; }
	}

	public abstract class Reward : SoomlaEntity
	{
		static readonly Dictionary<string, Reward> s_rewards = new Dictionary<string, Reward>();

		// given once unless the game sets another schedule
		public Schedule Schedule = new Schedule(1);

		protected Reward(string id, string name) : base(id) { s_rewards[id] = this; }

		public static List<Reward> GetRewards() { return new List<Reward>(s_rewards.Values); }

		string TimesKey { get { return "soomla.rewards." + ID + ".timesGiven"; } }
		public int TimesGiven { get { return KeyValueStorage.GetInt(TimesKey); } }
		public bool Owned { get { return TimesGiven > 0; } }

		public bool CanGive() { return Schedule == null || Schedule.Approve(TimesGiven); }

		public bool Give()
		{
			if (!CanGive() || !GiveInner())
				return false;
			KeyValueStorage.SetInt(TimesKey, TimesGiven + 1);
			CoreEvents.OnRewardGiven(this);
			return true;
		}

		public bool Take()
		{
			if (!Owned || !TakeInner())
				return false;
			KeyValueStorage.SetInt(TimesKey, TimesGiven - 1);
			CoreEvents.OnRewardTaken(this);
			return true;
		}

		protected abstract bool GiveInner();
		protected abstract bool TakeInner();
	}

	// A badge is only owned or not.
	public class BadgeReward : Reward
	{
		public BadgeReward(string id, string name) : base(id, name) { }

		protected override bool GiveInner() { return true; }
		protected override bool TakeInner() { return true; }
	}

	// Gives or takes an amount of a store item (a currency or a good).
	public class VirtualItemReward : Reward
	{
		public string AssociatedItemId;
		public int Amount;

		public VirtualItemReward(string id, string name, string associatedItemId, int amount) : base(id, name)
		{
			AssociatedItemId = associatedItemId;
			Amount = amount;
		}

		protected override bool GiveInner() { Soomla.Store.StoreInventory.GiveItem(AssociatedItemId, Amount); return true; }
		protected override bool TakeInner() { Soomla.Store.StoreInventory.TakeItem(AssociatedItemId, Amount); return true; }
	}

	// Gives one of its rewards, picked at random among those that can still be given.
	public class RandomReward : Reward
	{
		public List<Reward> Rewards;
		public Reward LastGivenReward;

		public RandomReward(string id, string name, List<Reward> rewards) : base(id, name) { Rewards = rewards; }

		protected override bool GiveInner()
		{
			List<Reward> open = Rewards.FindAll(r => r.CanGive());
			if (open.Count == 0)
				return false;
			Reward picked = open[UnityEngine.Random.Range(0, open.Count)];
			if (!picked.Give())
				return false;
			LastGivenReward = picked;
			return true;
		}

		protected override bool TakeInner() { return LastGivenReward != null && LastGivenReward.Take(); }
	}
}
