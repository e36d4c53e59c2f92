using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CurrencyScript : MonoBehaviour {
	const float CURRENCY_COUNT_UP_TIME = 1;
    public Text				m_amountCurrencies;			// The visual text for currencies amount
    public GameObject[]		m_currenciesImage;			// Currencies based on map
	int						m_currencyTotal;			// Current currencies wallet

	/**
		Using a coroutine to display a count up effect on max currency gained this run.
	*/
	public void CountUp( int total) {
		m_currencyTotal = total;
		StartCoroutine("CountUpCurrency");	
	}
	
	public void UpgradeCurrencies(int total) {
		m_amountCurrencies.text = total.ToString();
	}
	
    /**
    *	Updates the currency image
    *
    */
    public void UpgradeCurrencyImage()
    {
		MapType mapType = GameLogic.GetInstance().mapManager.GetMapType();
	        
		for (int i = 0; i < 3 && i < m_currenciesImage.Length; i++)
		{
			if (i == (int)mapType )
				m_currenciesImage[i].SetActive(true);
			else
				m_currenciesImage[i].SetActive(false);
		}
    }
		
	IEnumerator CountUpCurrency() {
			int currentDisplay = 0;
			float timeCompleted = 0;

			while (currentDisplay < m_currencyTotal) {
					timeCompleted += Time.deltaTime;
					currentDisplay = (int) ((timeCompleted / CURRENCY_COUNT_UP_TIME ) * m_currencyTotal);
					m_amountCurrencies.text = currentDisplay.ToString();
					yield return null;
			}
			m_amountCurrencies.text = m_currencyTotal.ToString();
	}
}
