/*
 * The player's progress items: wisdom crystals and the crystal level they give, the rewards each
 * level unlocks, reincarnate tokens, the double-coins-forever purchase and the starter sale.
 * The crystal count is kept by GameDataManager (data.xml); the level follows from it. A new level
 * is reached in two steps: the crystal that completes it is claimed (its rewards with it) when a
 * primary mission ends, and the level goes up when the wisdom crystal screen shows it
 * (WisdomCrystalLevelUp), or at the next start. Lives on the GameLogic object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : PSBehaviour
{
	/// <summary>
	/// One crystal level: the crystals needed in total to pass it, and what the next level unlocks.
	/// </summary>
	private class CrystalLevel
	{
		public int crystals;
		public List<Reward> rewards;

		public CrystalLevel(int crystals, params Reward[] rewards)
		{
			this.crystals = crystals;
			this.rewards = new List<Reward>(rewards);
		}
	}

	private const int FirstLevel = 1;

	private List<CrystalLevel> m_levels;
	private int m_currentLevel = FirstLevel;
	private bool m_crystalCollected;

	private GameDataManager m_gameDataManager;
	private GameDataManager m_GameDataManager
	{
		get
		{
			if (m_gameDataManager == null)
			{
				m_gameDataManager = GetComponent<GameDataManager>();
			}
			return m_gameDataManager;
		}
	}

	public void Initialize()
	{
		CreateLevels();

		// Segments unlocked by a level stay locked until it is reached.
		SegmentLoaderInGame segmentLoader = GetComponent<SegmentLoaderInGame>();
		for (int i = 0; i < m_levels.Count; i++)
		{
			foreach (Reward reward in m_levels[i].rewards)
			{
				if (reward is UnlockedSegmentReward)
				{
					segmentLoader.AddLevelSegment(i + 1, ((UnlockedSegmentReward)reward).GetType());
				}
			}
		}

		m_currentLevel = FirstLevel;
		m_crystalCollected = false;
		CheckLevel();
	}

	#region Level table
	private void CreateLevels()
	{
		m_levels = new List<CrystalLevel>();
		// Index i: crystals needed to reach level i + 1, and what reaching it unlocks.
		m_levels.Add(new CrystalLevel(0));
		m_levels.Add(new CrystalLevel(1, Named(new UnlockedAnimalReward(AnimalSpirit.BUFFALO, 1), RewardItem.UNLOCKED_BUFFALO),
			Named(new ScoreMultiplierReward(2), RewardItem.UNLOCKED_MULTIPLIER)));
		m_levels.Add(new CrystalLevel(3, Named(new UnlockedSegmentReward("SkullCave"), RewardItem.UNLOCKED_SKULLCAVE),
			Named(new ScoreMultiplierReward(3), RewardItem.UNLOCKED_MULTIPLIER)));
		m_levels.Add(new CrystalLevel(5, Named(new UnlockedAnimalReward(AnimalSpirit.EAGLE, 1), RewardItem.UNLOCKED_EAGLE),
			Named(new ScoreMultiplierReward(4), RewardItem.UNLOCKED_MULTIPLIER)));
		m_levels.Add(new CrystalLevel(8, Named(new UnlockedSegmentReward("LowTunnel"), RewardItem.UNLOCKED_LOWTUNNEL),
			Named(new ScoreMultiplierReward(5), RewardItem.UNLOCKED_MULTIPLIER)));
		m_levels.Add(new CrystalLevel(11, Named(new UnlockedAnimalReward(AnimalSpirit.WOLF, 1), RewardItem.UNLOCKED_WOLF),
			Named(new UnlockedSegmentReward("WolfTrail"), RewardItem.UNLOCKED_WOLF_SEGMENTS)));
		m_levels.Add(new CrystalLevel(14, Named(new UnlockedSegmentReward("GrandCanyon"), RewardItem.UNLOCKED_GRANDCANYON),
			Named(new ScoreMultiplierReward(6), RewardItem.UNLOCKED_MULTIPLIER)));
		m_levels.Add(new CrystalLevel(18, Named(new UnlockedSegmentReward("River"), RewardItem.UNLOCKED_RIVER),
			Named(new ScoreMultiplierReward(7), RewardItem.UNLOCKED_MULTIPLIER)));
		m_levels.Add(new CrystalLevel(22, Named(new UnlockedSegmentReward("HighTunnel"), RewardItem.UNLOCKED_HIGHTUNNEL),
			Named(new ScoreMultiplierReward(8), RewardItem.UNLOCKED_MULTIPLIER)));
		// The last level has nothing after it.
		m_levels.Add(new CrystalLevel(22));
	}

	private static Reward Named(Reward reward, RewardItem item)
	{
		reward.name = item.ToString();
		return reward;
	}
	#endregion

	#region Crystal levels
	public int GetCurrentCrystalLevel()
	{
		return m_currentLevel;
	}

	public int GetLevelCount()
	{
		return m_levels.Count;
	}

	/// <summary>
	/// Crystals needed in total to pass the given level (0 for level 0).
	/// </summary>
	public int GetAmountOfCrystals(int level)
	{
		level = Mathf.Clamp(level, 0, m_levels.Count - 1);
		return m_levels[level].crystals;
	}

	public int GetAmountOfCrystalsToNextLevel()
	{
		return Mathf.Max(0, GetAmountOfCrystals(m_currentLevel) - m_GameDataManager.GetAmountCrystals());
	}

	public bool MaxLevel()
	{
		return m_currentLevel >= m_levels.Count - 1;
	}

	/// <summary>
	/// True when the crystals already pass the current level but the level-up is still to be shown.
	/// </summary>
	public bool IsWaitingForCrystalReward()
	{
		return !MaxLevel() && m_GameDataManager.GetAmountCrystals() >= GetAmountOfCrystals(m_currentLevel);
	}

	public void WisdomCrystalLevelUp()
	{
		if (IsWaitingForCrystalReward())
		{
			m_currentLevel++;
			AnalyticsManager.GetInstance().ReportLevelUp();
		}
	}

	/// <summary>
	/// Brings the level up to what the crystals allow (level-ups not yet shown).
	/// </summary>
	public void CheckLevel()
	{
		while (IsWaitingForCrystalReward())
		{
			m_currentLevel++;
		}
	}

	/// <summary>
	/// The crystal count cannot pass the total of the last level.
	/// </summary>
	public void CheckTotalPercentage()
	{
		int total = GetAmountOfCrystals(m_levels.Count - 1);
		if (m_GameDataManager.GetAmountCrystals() > total)
		{
			m_GameDataManager.LoadAmountCrystals(total);
		}
	}

	/// <summary>
	/// Gives again what the levels reached so far unlock (data loaded from another device).
	/// </summary>
	public void CheckLevelsRewards()
	{
		for (int i = 0; i < m_currentLevel; i++)
		{
			foreach (Reward reward in m_levels[i].rewards)
			{
				if (reward is UnlockedSegmentReward)
				{
					reward.Claim();
				}
				else
				{
					reward.ReClaim();
				}
			}
		}
	}
	#endregion

	#region Level rewards
	/// <summary>
	/// What reaching level + 1 unlocks.
	/// </summary>
	public List<Reward> GetRewardsForLevel(int level)
	{
		level = Mathf.Clamp(level, 0, m_levels.Count - 1);
		return m_levels[level].rewards;
	}

	/// <summary>
	/// What the level just reached unlocked.
	/// </summary>
	public List<Reward> GetRewardsForLastLevel()
	{
		return GetRewardsForLevel(m_currentLevel - 1);
	}

	/// <summary>
	/// What the level the crystals now pass unlocks, to claim with the crystal; null if none is due.
	/// </summary>
	public List<Reward> GetRewardsForCurrentLevel()
	{
		if (!IsWaitingForCrystalReward())
		{
			return null;
		}
		return GetRewardsForLevel(m_currentLevel);
	}

	/// <summary>
	/// The level whose rewards unlock the animal, or -1.
	/// </summary>
	public int GetAnimalUnlockLevel(AnimalSpirit animal)
	{
		for (int i = 0; i < m_levels.Count; i++)
		{
			foreach (Reward reward in m_levels[i].rewards)
			{
				if (reward is UnlockedAnimalReward && ((UnlockedAnimalReward)reward).GetType() == animal)
				{
					return i + 1;
				}
			}
		}
		return -1;
	}
	#endregion

	#region Run
	/// <summary>
	/// True when a wisdom crystal was won since the last FinishRun.
	/// </summary>
	public bool IsCrystalCollected()
	{
		return m_crystalCollected;
	}

	public void FinishRun()
	{
		m_crystalCollected = false;
	}

	private void OnCrystalCollected()
	{
		m_crystalCollected = true;
	}
	#endregion

	#region Reincarnate tokens
	public int GetReincarnateTokensBalance()
	{
		return SIGManager.purchaseModule.GetBalance(GlobalFunctions.ConvertItemTypeToItemID(ItemType.REINCARNATETOKEN));
	}

	public void GiveReincarnateTokens(int amount)
	{
		SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertItemTypeToItemID(ItemType.REINCARNATETOKEN), amount);
	}

	public void TakeReincarnateTokens(int amount)
	{
		SIGManager.purchaseModule.TakeProduct(GlobalFunctions.ConvertItemTypeToItemID(ItemType.REINCARNATETOKEN), amount);
	}
	#endregion

	#region Purchases
	public bool IsDoubleCoinsForeverActive()
	{
		return SIGManager.purchaseModule.GetBalance(GlobalFunctions.ConvertItemTypeToItemID(ItemType.DOUBLE_COINS_FOREVER)) > 0;
	}

	/// <summary>
	/// How many starter sales were bought (0 or 1).
	/// </summary>
	public int GetStarterSale()
	{
		return SIGManager.purchaseModule.GetBalance(GlobalFunctions.ConvertItemTypeToItemID(ItemType.STARTERSALE_PACK_IAP));
	}
	#endregion

	#region Unity events
	void OnEnable()
	{
		EventServer.CrystalCollectedEvent += OnCrystalCollected;
	}

	void OnDisable()
	{
		EventServer.CrystalCollectedEvent -= OnCrystalCollected;
	}
	#endregion
}
