/*
 * Shows the single next life-capacity upgrade. The first call builds one row per upgrade, using
 * the scene template as row 0 and cloning it for the rest; every call then shows only the first
 * row whose capacity exceeds the current capacity and hides the others. The list refreshes itself
 * whenever life force changes while it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILifeForceUpgradeList : MonoBehaviour
{
	public UILifeForceUpgradeItem m_baseItem;

	private List<UILifeForceUpgradeItem> m_uiItems;
	
	public bool UpdateItems()
	{ 
		List<LifeForceUpgrade> m_items = LifeForce.GetInstance().Upgrades;

		// Rows are built once, so later changes to the upgrade count add no rows.
		if(m_uiItems == null)
		{
			m_uiItems = new List<UILifeForceUpgradeItem>();
			m_uiItems.Add(m_baseItem);

			for (int i = 0; i < m_items.Count; i++)
			{
				LifeForceUpgrade upgrade = m_items[i];
				
				UILifeForceUpgradeItem m_uiItem = null;
				
				if(i < m_uiItems.Count)
				{
					m_uiItem = m_uiItems[i];
				}	
				else
				{
					GameObject item = Instantiate(m_baseItem.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
				
					m_uiItem = item.GetComponent<UILifeForceUpgradeItem>();
					m_uiItem.transform.SetParent(transform, false);
					m_uiItems.Add(m_uiItem);
				}

				m_uiItem.UpdateItem(upgrade);
			}
		}

		int currentLifeForce = GameLogic.GetInstance().gameDataManager.GetLifeCapacity();
		bool found = false;

		for(int i = 0; i < m_uiItems.Count; i++)
		{
			// Row i was filled from upgrade i, so the two lists share indexes and the upgrades'
			// order decides which step is shown first.
			LifeForceUpgrade upgrade = m_items[i];
			
			if(upgrade.capacity <= currentLifeForce)
			{
				m_uiItems[i].gameObject.SetActive(false);
			}
			else if(found == false)
			{
				m_uiItems[i].gameObject.SetActive(true);
				m_uiItems[i].UpdateItem();
				found = true;
			}
			else
			{
				m_uiItems[i].gameObject.SetActive(false);
			}
		}
		
		// False when no upgrade exceeds the current capacity, e.g. capacity 30 with upgrades 10,
		// 20, 30 hides every row.
		return found;
	}


	public void UpdateList()
	{
		UpdateItems();
	}

	void OnEnable()
	{
		LifeForce.OnLifeForceAmountChanged += UpdateList;
	}
	
	void OnDisable()
	{
		LifeForce.OnLifeForceAmountChanged -= UpdateList;
	}
}
