/*
 * Holds a store list's affordable items; UpdateItems refreshes each item's frame in array order.
 */
using UnityEngine;

public class UIStoreScrollList : MonoBehaviour
{
    public AffordableItem[] m_affordableItems;


    public void UpdateItems()
    {
        for( int i = 0; i < m_affordableItems.Length; i++ )
        {
            m_affordableItems[i].UpgradeFrame();
        }
    }

    // Use this for initialization
    void Start()
    {

    }
}
