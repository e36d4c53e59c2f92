/*
 * The life force (energy) rules: what a run costs on each path, how much a new player starts
 * with, the capacity upgrades sold in the store, and the refill of one unit every RefillMinutes
 * while below capacity. The amount itself lives in GameDataManager (saved in data.xml); the time of
 * the next refill is kept in PlayerPrefs, so the refill also counts the time the game was closed.
 * Lives on the GameLogic object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LifeForce : PSBehaviour
{
	private const string NextRefillKey = "LifeForceNextRefill";

	public static bool LifeForceEnabled = true;

	public static event Action OnLifeForceAmountChanged;

	[SerializeField]
	private int m_startAmount = 5;
	[SerializeField]
	private int m_refillMinutes = 30;
	[SerializeField]
	private int[] m_costToPlay = { 1, 1, 1 };

	private List<LifeForceUpgrade> m_upgrades = new List<LifeForceUpgrade>
	{
		new LifeForceUpgrade(CurrenciesType.PREMIUM, 7, 10),
		new LifeForceUpgrade(CurrenciesType.PREMIUM, 10, 25),
		new LifeForceUpgrade(CurrenciesType.PREMIUM, 15, 50),
	};

	private bool m_started;

	private static LifeForce m_instance;

	#region Singleton
	public static LifeForce GetInstance()
	{
		return m_instance;
	}
	#endregion

	#region Properties
	public int StartAmount
	{
		get { return m_startAmount; }
	}

	public int RefillMinutes
	{
		get { return m_refillMinutes; }
	}

	public List<LifeForceUpgrade> Upgrades
	{
		get { return m_upgrades; }
	}
	#endregion

	public int GetCostToPlay(MapType mapType)
	{
		if (!LifeForceEnabled)
		{
			return 0;
		}
		return m_costToPlay[(int)mapType];
	}

	public static string ConvertLifeForceUpgradeToStoreId(LifeForceUpgrade upgrade)
	{
		return "lifeforce_capacity_" + upgrade.capacity.ToString("00") + "_id";
	}

	public static void ReportLifeForceChanged()
	{
		if (OnLifeForceAmountChanged != null)
		{
			OnLifeForceAmountChanged();
		}
	}

	#region Refill
	private DateTime nextRefill
	{
		get
		{
			string stored = PlayerPrefs.GetString(NextRefillKey, string.Empty);
			if (string.IsNullOrEmpty(stored))
			{
				return DateTime.MinValue;
			}
			return DateTime.FromBinary(Convert.ToInt64(stored));
		}
		set
		{
			if (value == DateTime.MinValue)
			{
				PlayerPrefs.DeleteKey(NextRefillKey);
			}
			else
			{
				PlayerPrefs.SetString(NextRefillKey, value.ToBinary().ToString());
			}
			PlayerPrefs.Save();
		}
	}

	private void Refill()
	{
		GameDataManager gameDataManager = GameLogic.GetInstance().gameDataManager;

		if (!LifeForceEnabled || gameDataManager.GetLifeCurrency() >= gameDataManager.GetLifeCapacity())
		{
			if (nextRefill != DateTime.MinValue)
			{
				nextRefill = DateTime.MinValue;
			}
			return;
		}

		DateTime now = DateTime.Now;
		DateTime next = nextRefill;
		if (next == DateTime.MinValue)
		{
			nextRefill = now.AddMinutes(m_refillMinutes);
			return;
		}

		if (now < next)
		{
			return;
		}

		int amount = 0;
		while (next <= now && gameDataManager.GetLifeCurrency() + amount < gameDataManager.GetLifeCapacity())
		{
			amount++;
			next = next.AddMinutes(m_refillMinutes);
		}

		gameDataManager.SetLifeCurrency(amount);
		gameDataManager.SaveData();

		nextRefill = gameDataManager.GetLifeCurrency() < gameDataManager.GetLifeCapacity() ? next : DateTime.MinValue;
	}
	#endregion

	#region Unity events
	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
	}

	void OnEnable()
	{
		EventServer.StartupCompleteEvent += OnStartupComplete;
	}

	void OnDisable()
	{
		EventServer.StartupCompleteEvent -= OnStartupComplete;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	void Update()
	{
		if (m_started)
		{
			Refill();
		}
	}
	#endregion

	private void OnStartupComplete()
	{
		m_started = true;
	}
}
