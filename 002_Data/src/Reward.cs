/*
 * Reward keeps an amount and display text. On Claim it saves game data through the GameDataManager
 * on GameLogic and raises the reward-claimed event. PowerUpReward first grants amount units of its
 * power-up's product id, and then calls the base Claim.
 */
using System.Text;
using UnityEngine;

public abstract class Reward
{
	protected int m_amount;
	protected string m_text;

	protected GameDataManager m_gdm;

	private string m_name;
	public string name
	{
		get { return m_name; }
		set { m_name = value; }
	}

	public Reward(int amount)
	{
		m_amount = amount;
		m_gdm = GameLogic.GetInstance().GetComponent<GameDataManager>();
	}

	public string GetText()
	{
		return m_text;
	}

	public int GetAmount()
	{
		return m_amount;
	}

	public virtual void Claim()
	{
		m_gdm.SaveData();
		EventServer.RewardCaimed();
	}

	public virtual void ReClaim() { }
}

public class PowerUpReward:Reward
{
	protected PowerUpType m_type;
	protected string m_itemId;

	public PowerUpReward(PowerUpType type, int amount):base(amount)
	{
		m_type = type;
		m_itemId = GlobalFunctions.ConvertPowerUpToPowerUpID(m_type);

		// For example, an amount of 3 and the type SHIELD give the text "3 SHIELD".
		StringBuilder sb = new StringBuilder();
		sb.Append(amount);
		sb.Append(" ");
		sb.Append(m_type);
		m_text = sb.ToString();
	}

	public PowerUpType GetType()
	{
		return m_type;
	}

	public override void Claim()
	{
		SIGManager.purchaseModule.GiveProduct(m_itemId, m_amount);
		base.Claim();
	}
}
