/*
 * Toggles the life-force upgrade list on the life-force screen. The content opens only when the
 * list reports that it has items to show, and it plays the default button sound on show and hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeForceStore : MonoBehaviour
{
    public UILifeForceUpgradeList m_storeList;
    public CurrencyBar m_currencyBar;
    public GameObject m_storeContent;
	
	public void OnClickShowStore()
    {
        UpdateStore();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnClickHideStore()
    {
        m_storeContent.SetActive(false);
        AudioManager.Instance.PlayButtonDefault();
    }

    public void UpdateStore()
    {
        // UpdateItems both rebuilds the list and decides whether the store is visible; false keeps
        // the content hidden.
        if (m_storeList.UpdateItems())
        {
            m_storeContent.SetActive(true);
        }
        else
        {
            m_storeContent.SetActive(false);
        }
    }
}
