/*
 * Keeps a row of text fields showing the player's balance of currency types 0 to 3. Awake resolves
 * the purchase module and builds a map from each store currency id to its text slot. OnEnable
 * refreshes every slot and listens for store balance changes while enabled, writing each new
 * balance into the matching slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CurrencyBar : MonoBehaviour
{
	[SerializeField]
    private Text[]	m_currencyValue;

	private SISoomlaStoreEventHandler m_eventHandler;
    private SIInapPurchaseModule m_siinap;

	/// <summary>
	/// Example: the id for currency type 2 maps to 2, so a balance change for that id writes into
	/// m_currencyValue[2].
	/// </summary>
	private Dictionary<string, int> m_currency;	//key is Soomla id, value is m_currencyValue index
	private List<string> m_currencyIDList; //all the currencies
	
    private void Awake()
	{
		m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
		m_eventHandler = (SISoomlaStoreEventHandler)m_siinap.getHandlerEvent();
		Init();
    }

	private void OnEnable()
	{
		UpdateCurrency();
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChange;
	}

	private void OnDisable()
	{
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChange;
	}

	private void Init()
	{
		m_currency = new Dictionary<string, int>();
		m_currencyIDList = new List<string>();
		// Fixed range 0..3, so m_currencyValue must hold at least four texts.
		for(int i = 0; i <= 3; i++){
			string id = GlobalFunctions.ConvertGameCurrencyToCurrencyID((CurrenciesType)i);
			m_currency.Add(id, i);
			m_currencyIDList.Add(id);
			m_currencyValue[i].text = m_siinap.GetBalance(id).ToString();
		}
	}

	private void UpdateCurrency()
	{
		for(int i = 0; i < m_currency.Count; i++){
			m_currencyValue[i].text = m_siinap.GetBalance(m_currencyIDList[i]).ToString();
		}
	}
	
	private void OnCurrencyBalanceChange(Soomla.Store.VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
		int val;
		// Changes to currencies outside the four tracked ids are ignored.
		if(true == m_currency.TryGetValue(virtualCurrency.ItemId, out val)){
			m_currencyValue[val].text = balance.ToString();
		}
	}
}
