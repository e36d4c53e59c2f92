/*
 * Defines the reward kinds a player can receive. Each one builds its display text in m_text in its
 * constructor and grants itself in Claim, then calls base.Claim. Most grants go through
 * SIGManager.purchaseModule under an item, map or animal ID; the rest go to game data, GameLogic
 * or the segment loader. ReClaim overrides grant again only what is missing. CoinReward built from
 * a bool picks its currency later: GetType draws a map path at random on each call and converts it
 * to a currency, so GetType must run before Claim.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CoinReward : Reward 
{
	protected CurrenciesType m_type;
	protected string m_itemId;

	private MapManager m_mapManager
	{
		get { return MapManager.GetInstance(); }
	}

	/// <summary>
	/// Null means the currency was fixed by the first constructor. True draws from unlocked paths
	/// at or above the current map, false from the other paths.
	/// </summary>
	private bool? m_isCurrentAndHigherOrOther = null;

	public CoinReward(CurrenciesType type, int amount) : base(amount)
	{
		m_type = type;
		m_itemId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(m_type);
		SetText(amount);
	}

	/// <summary>
	/// Leaves m_type, m_itemId and m_text unset. They are filled only by GetType, so Claim or the
	/// reward text used before GetType gets default values.
	/// </summary>
	public CoinReward(bool isCurrentAndHigherOrOther, int amount) : base(amount)
    {
		m_isCurrentAndHigherOrOther = isCurrentAndHigherOrOther;
    }

	/// <summary>
	/// For the random variant, each call draws again and overwrites m_type, m_itemId and m_text, so
	/// two calls can return different currencies. Otherwise it returns the type given to the
	/// constructor.
	/// </summary>
	public CurrenciesType GetType()
	{
		if (m_isCurrentAndHigherOrOther != null)
		{
			var listMapTypes = new List<MapType>();
			if ((bool)m_isCurrentAndHigherOrOther)
				listMapTypes = GetPossiblePaths(m_mapManager.GetMapType());
			else
				listMapTypes = GetOtherPaths(m_mapManager.GetMapType());

			// An empty list, such as every higher path being locked, falls back to the current
			// map, so the draw below always has a candidate.
			if (listMapTypes.Count == 0)
				listMapTypes.Add(m_mapManager.GetMapType());

			// The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
			// can be picked.
			var mapType = listMapTypes[Random.Range(0, listMapTypes.Count)];
			m_type = GetCurrencyType(mapType);
			m_itemId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(m_type);
			SetText(m_amount);
		}

		return m_type;
	}

	/// <summary>
	/// Writes the amount, a space and the enum name, e.g. 50 with TETRA gives "50 TETRA".
	/// </summary>
	private void SetText(int amount)
	{
		StringBuilder stringBuilder = new StringBuilder(amount.ToString());
		stringBuilder.Append(" ");
		stringBuilder.Append(m_type);
		m_text = stringBuilder.ToString();
	}

	public override void Claim()
	{
		SIGManager.purchaseModule.GiveProduct(m_itemId, (int)m_amount);
		base.Claim();
	}

	/// <summary>
	/// Scans the three path indices from the current one upward. Index 0 is always included, and
	/// higher indices only when their map ID has a positive balance. Example: current 1 with only
	/// path 2 owned gives [2]. Current 0 with none owned gives [0].
	/// </summary>
	List<MapType> GetPossiblePaths(MapType currentMapType)
    {
		List<MapType> list = new List<MapType>();
		for (int i = 0; i < 3; i++)
		{
			if (i >= ((int)currentMapType))
			{
				if (i == 0)
                {
					list.Add((MapType)i);
					continue;
				}

				string str = GlobalFunctions.ConvertMapTypeToMapID((MapType)i);
				int num = SIGManager.purchaseModule.GetBalance(str);
				if (num > 0)
				{
					list.Add((MapType)i);
				}
			}
		}

		return list;
    }

	/// <summary>
	/// Returns every path index from 0 to 2 except the current one, e.g. current 1 gives [0, 2].
	/// </summary>
	List<MapType> GetOtherPaths(MapType currentMapType)
    {
		List<MapType> list = new List<MapType>();
		for (int i = 0; i < 3; i++)
		{
			if (i != ((int)currentMapType))
			{
				list.Add((MapType)i);
			}
		}

		return list;
	}

	/// <summary>
	/// HEART maps to OCTA, VISION to TETRA, and any other path to ICOSA.
	/// </summary>
	CurrenciesType GetCurrencyType(MapType currentMapType)
    {
		switch (currentMapType)
        {
			case (MapType.HEART):
				return CurrenciesType.OCTA;
			case (MapType.VISION):
				return CurrenciesType.TETRA;
			default:
				return CurrenciesType.ICOSA;
		}
    }
}

public class ItemReward : Reward
{
    protected ItemType m_type;
	protected string m_itemId;

    public ItemReward(ItemType type, int amount) : base(amount)
    {
        m_type = type;
		m_itemId = GlobalFunctions.ConvertItemTypeToItemID(m_type);
        m_text = amount.ToString() + " " + type.ToString();
    }

    public ItemType GetType()
    {
        return m_type;
    }

    public override void Claim()
    {
		SIGManager.purchaseModule.GiveProduct(m_itemId, (int)m_amount);
        base.Claim();
    }

    /// <summary>
    /// Overridden empty, so reclaiming an item reward grants nothing.
    /// </summary>
    public override void ReClaim()
    {
    }
}

public class CrystalReward : Reward
{
    public CrystalReward() : base(1)
    {
        m_text = "A CRYSTAL";
    }
    public override void Claim()
    {
        GameLogic.GetInstance().ItemManager.CheckLevel();
        m_gdm.SetAmountCrystals();
        AnalyticsManager.GetInstance().ReportCrystalRewardClaimed();
        base.Claim();
    }
}

public class ScoreMultiplierReward : Reward
{
    public ScoreMultiplierReward(int amount) : base(amount)
    {
        m_amount = amount;
        m_text = "INCREASED SCORE MULTIPLIER";
    }
    public override void Claim()
    {
        m_gdm.LoadScoreMultiplier(m_amount);
        base.Claim();
    }

    public override void ReClaim()
    {
        // Only raises the multiplier, never lowers one that is already higher.
        if (m_gdm.GetScoreMultiplier() < m_amount)
        {
            m_gdm.LoadScoreMultiplier(m_amount);
        }
    }
}

public class LifeForceReward : Reward 
{
    public LifeForceReward(int amount) : base(amount) 
    {
        m_text = amount.ToString() + " LIFE FORCE";
    }
    public override void Claim()
    {
        m_gdm.SetLifeCurrency(m_amount);
        base.Claim();
    }
}

public class UnlockedAnimalReward : Reward
{
    protected AnimalSpirit m_type;
	protected string m_itemId;

	public UnlockedAnimalReward(AnimalSpirit type, int amount) : base(amount)
    {
        m_type = type;
		m_itemId = GlobalFunctions.ConvertAnimalSpiritToAnimalID(m_type);
        m_text = "UNLOCKED " + type.ToString();
    }

    public AnimalSpirit GetType()
    {
        return m_type;
    }

    public override void Claim()
    {
        // Grants the animal only while its balance is zero, so a second claim adds nothing. The
        // buffalo flag is set only on that first unlock, but base.Claim runs either way.
        if (SIGManager.purchaseModule.GetBalance(m_itemId) == 0)
        {
            if (m_type == AnimalSpirit.BUFFALO)
            {
                GameLogic.GetInstance().playerInfo.justUnlockedBuffalo = true;
            }
			SIGManager.purchaseModule.GiveProduct(m_itemId, (int)m_amount);
        }
        base.Claim();
    }

    public override void ReClaim()
    {
        // The same check as Claim, but without the buffalo flag or base.Claim.
        if (SIGManager.purchaseModule.GetBalance(m_itemId) == 0)
        {
            SIGManager.purchaseModule.GiveProduct(m_itemId, (int)m_amount);
        }
    }
}

public class UnlockedPathReward : Reward
{
    protected MapType m_type;
	protected string m_itemId;

	public UnlockedPathReward(MapType type, int amount) : base(amount)
    {
        m_type = type;
		m_itemId = GlobalFunctions.ConvertMapTypeToMapID(m_type);
        m_text = "UNLOCKED " + type.ToString();
    }

    public MapType GetType()
    {
        return m_type;
    }

    public override void Claim()
    {
        // Grants the path only while it is not owned.
        if (SIGManager.purchaseModule.GetBalance(m_itemId) == 0)
        {
			SIGManager.purchaseModule.GiveProduct(m_itemId, (int)m_amount);
        }
        base.Claim();
    }

    public override void ReClaim()
    {
        if (SIGManager.purchaseModule.GetBalance(m_itemId) == 0)
        {
            SIGManager.purchaseModule.GiveProduct(m_itemId, (int)m_amount);
        }
    }
}

public class UnlockedSegmentReward : Reward
{
	public bool silentUnlock;
    protected string m_segmentName;
    public UnlockedSegmentReward(string segmentName, bool silentUnlock = false) : base(1)
    {
        m_segmentName = segmentName;
		this.silentUnlock = silentUnlock;
        m_text = string.Format("UNLOCKED {0}", segmentName);
    }

    public string GetType()
    {
        return m_segmentName;
    }

    /// <summary>
    /// Unlocks the named segment and, unlike the other rewards, does not call base.Claim.
    /// </summary>
    public override void Claim()
    {
        MapManager.GetInstance().m_segmentLoader.UnlockSegment(m_segmentName);
    }
}

public class UnlockedBadge : Reward
{
	public UnlockedBadge() : base(1)
	{
		m_text = string.Format("UNLOCKED BADGE");
	}
}
