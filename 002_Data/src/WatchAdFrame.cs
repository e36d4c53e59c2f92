/*
 * Creates the ad button from a prefab on the first UpgradeButton call, parents it here, and hands
 * on location and menu. It then forwards each call; displayingAd reads that button.
 */
using UnityEngine;

public class WatchAdFrame : MonoBehaviour {
	public GameObject prefabToLoad;
	public AdsManager.AdLocation m_location;
	public newMenuScript m_menu;
	WatchAdButton m_button;

	public void UpgradeButton()
	{
		if (m_button == null)
		{
			GameObject newObj = GameObject.Instantiate (prefabToLoad) as GameObject;
			newObj.transform.SetParent(transform, false);
			m_button = newObj.GetComponent<WatchAdButton>();
			m_button.m_location = m_location;
			m_button.m_menu = m_menu;
		}

		m_button.UpgradeButton();
	}

	public bool displayingAd
	{
		get
		{
			return m_button.displayingAd;
		}
	}
}
