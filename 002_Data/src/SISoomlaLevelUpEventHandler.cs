/*
 * Subscribes instance methods to Soomla LevelUp and core reward events in the constructor, and
 * removes the same methods in the finalizer, so every += has a matching -= on the same method.
 * Each handler's body is gated by the static verbose flag, which all instances share. A second
 * class holds a currency balance, per-good balances and lists of currencies, goods and currency
 * packs.
 */
using Soomla;
using Soomla.Store;
using Soomla.Levelup;
using System.Collections.Generic;


/// <summary>
/// Subscription happens per instance, so with two live instances every event is delivered to both.
/// </summary>
public class SISoomlaLevelUpEventHandler : SISoomlaEventHandler {

	/// <summary>
	/// Static, so changing it on the class changes it for every handler instance at once.
	/// </summary>
	public static bool verbose = false;

	public SISoomlaLevelUpEventHandler() : base() {
		if (verbose) {
		}

		// The handlers are passed as method groups, so each handler's parameter list must match
		// its event's delegate type; changing a signature breaks this line at compile time.
		LevelUpEvents.OnLevelUpInitialized += OnLevelUpInitialized;
		LevelUpEvents.OnWorldCompleted += OnWorldCompleted;
		LevelUpEvents.OnWorldAssignedReward += OnWorldAssignedReward;
		LevelUpEvents.OnLevelStarted += OnLevelStarted;
		LevelUpEvents.OnLevelEnded += OnLevelEnded;
		LevelUpEvents.OnScoreRecordReached += OnScoreRecordReached;
		LevelUpEvents.OnScoreRecordChanged += OnScoreRecordChanged;
		LevelUpEvents.OnGateOpened += OnGateOpened;
		LevelUpEvents.OnGateClosed += OnGateClosed;
		LevelUpEvents.OnMissionCompleted += OnMissionCompleted;
		LevelUpEvents.OnMissionCompletionRevoked += OnMissionCompletionRevoked;
		LevelUpEvents.OnLatestScoreChanged += OnLatestScoreChanged;
		LevelUpEvents.OnLastCompletedInnerWorldChanged += OnLastCompletedInnerWorldChanged;

		// These two come from CoreEvents, not LevelUpEvents, and the finalizer removes them from
		// the same source.
		CoreEvents.OnRewardGiven += OnRewardGiven;
		CoreEvents.OnRewardTaken += OnRewardTaken;
	}

	/// <summary>
	/// Removal uses the same method groups as the constructor; a delegate built from the same
	/// instance and method compares equal, so -= finds and removes the one added earlier.
	/// </summary>
	~SISoomlaLevelUpEventHandler() {
		LevelUpEvents.OnLevelUpInitialized -= OnLevelUpInitialized;
		LevelUpEvents.OnWorldCompleted -= OnWorldCompleted;
		LevelUpEvents.OnWorldAssignedReward -= OnWorldAssignedReward;
		LevelUpEvents.OnLevelStarted -= OnLevelStarted;
		LevelUpEvents.OnLevelEnded -= OnLevelEnded;
		LevelUpEvents.OnScoreRecordReached -= OnScoreRecordReached;
		LevelUpEvents.OnScoreRecordChanged -= OnScoreRecordChanged;
		LevelUpEvents.OnGateOpened -= OnGateOpened;
		LevelUpEvents.OnGateClosed -= OnGateClosed;
		LevelUpEvents.OnMissionCompleted -= OnMissionCompleted;
		LevelUpEvents.OnMissionCompletionRevoked -= OnMissionCompletionRevoked;
		LevelUpEvents.OnLatestScoreChanged -= OnLatestScoreChanged;
		LevelUpEvents.OnLastCompletedInnerWorldChanged -= OnLastCompletedInnerWorldChanged;

		CoreEvents.OnRewardGiven -= OnRewardGiven;
		CoreEvents.OnRewardTaken -= OnRewardTaken;
	}

	/**
	 * Implement event handlers
	 **/

	public void OnLevelUpInitialized() { 
		if (verbose) {
		}
	}

	public void OnWorldCompleted(World world) { 
		if (verbose) {
		}
	}

	public void OnWorldAssignedReward(World world) { 
		if (verbose) {
		}
	}

	public void OnLevelStarted(Level level) { 
		if (verbose) {
		}
	}

	public void OnLevelEnded(Level level) { 
		if (verbose) {
		}
	}

	public void OnScoreRecordReached(Score score) { 
		if (verbose) {
		}
	}

	public void OnScoreRecordChanged(Score score) { 
		if (verbose) {
		}
	}

	public void OnGateOpened(Gate gate) { 
		if (verbose) {
		}
	}

	public void OnGateClosed(Gate gate) { 
		if (verbose) {
		}
	}

	public void OnMissionCompleted(Mission mission) { 
		if (verbose) {
		}
	}

	public void OnMissionCompletionRevoked(Mission mission) { 
		if (verbose) {
		}
	}

	public void OnRewardGiven(Soomla.Reward reward) { 
		if (verbose) {
		}
	}

	public void OnRewardTaken(Soomla.Reward reward) { 
		if (verbose) {
		}
	}

	public void OnLatestScoreChanged(Score score) { 
		if (verbose) {
		}
	}

	/// <summary>
	/// Receives the world and the inner world's id string as two separate arguments.
	/// </summary>
	public void OnLastCompletedInnerWorldChanged(World world, string innerWorldId) { 
		if (verbose) {
		}
	}
}

public class SISoomlaLocalStoreInfo: SILocalStoreInfo {
	public int CurrencyBalance;
	/// <summary>
	/// Starts as an empty dictionary, so lookups and adds work right away; the three lists below
	/// start null and must be assigned or null-checked before use.
	/// </summary>
	public Dictionary<string, int> GoodsBalances = new Dictionary<string, int> ();
	public List<VirtualCurrency> VirtualCurrencies;
	public List<VirtualGood> VirtualGoods;
	public List<VirtualCurrencyPack> VirtualCurrencyPacks;

	public SISoomlaLocalStoreInfo() {
	}

	public void UpdateBalances () {
	}

	public void Init () {
	}
}
