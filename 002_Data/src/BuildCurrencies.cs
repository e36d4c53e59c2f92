/*
 * Builder with 4-unit parts; loading from a scene adopts the parent and registers each direct
 * child carrying a CurrencyBehaviour as a part, in hierarchy order.
 */
using UnityEngine;

public class BuildCurrencies : BuildElement {

    public static float CURRENCIES_PART_SIZE = 4f;

    public BuildCurrencies():base(CURRENCIES_PART_SIZE)
    {
    }

    override public string LoadFromScene(GameObject parent)
    {
        string name = base.LoadFromScene(parent);
		foreach (Transform child in parent.transform) {
			CurrencyBehaviour elem = child.GetComponent<CurrencyBehaviour>();
			if( elem ){
				m_segments.Add(elem.gameObject);
			}
		}
        return name;
    }
}
