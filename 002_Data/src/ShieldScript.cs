/*
 * Shows the shield power-up count. It caches the purchase module and shield id in Awake, refreshes
 * the count on enable, and updates it from store balance events while enabled.
 */
using UnityEngine;
using System.Runtime;
using UnityEngine.UI;

public class ShieldScript : MonoBehaviour
{
	[SerializeField]
	private Text m_amount;

	private SIInapPurchaseModule m_siinap;
	private string m_powerUpID;

	private void Awake()
	{
		m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		m_powerUpID = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
	}

	private void OnEnable()
	{
		m_amount.text = m_siinap.GetBalance(m_powerUpID).ToString();
		// Reading the balance before subscribing ensures the label is right even if no change
		// event arrives.
		Soomla.Store.StoreEvents.OnGoodBalanceChanged += OnBalanceChange;
	}

	private void OnDisable()
	{
		Soomla.Store.StoreEvents.OnGoodBalanceChanged -= OnBalanceChange;
	}

	private void OnBalanceChange(Soomla.Store.VirtualGood vg, int balance, int amountAdded)
	{
		// Balance changes for other goods are ignored.
		if(vg.ItemId == m_powerUpID){
			m_amount.text = balance.ToString();
		}
	}

}
