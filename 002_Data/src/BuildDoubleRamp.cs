/*
 * Builder with 3-unit parts that registers currency and power-up children when loading, and stacks
 * newly created parts upward instead of along z.
 */
using UnityEngine;

public class BuildDoubleRamp : BuildElement {
    public static float CURRENCIES_PART_SIZE = 3f;

    public BuildDoubleRamp()
       : base(CURRENCIES_PART_SIZE)
    {

    }

    public override string LoadFromScene(GameObject parent)
    {
        string name = base.LoadFromScene(parent);
        foreach (Transform child in parent.transform)
        {
            var currency = child.GetComponent<CurrencyBehaviour>();
            var shoe = child.GetComponent<PowerUpBehaviour>();
            // A child with both components is added once per component.
            if (currency)
            {
                m_segments.Add(currency.gameObject);
            }
            if (shoe)
            {
                m_segments.Add(shoe.gameObject);
            }
        }
        return name;
    }
    protected override GameObject CreatePart(GameObject prefab)
    {
        GameObject segment = prefab != null ? GameObject.Instantiate(prefab) : new GameObject();
        segment.transform.parent = m_parent.transform;
        segment.transform.localPosition = Vector3.zero;
        // Uses the count before adding, so parts land at y = 3, 6, 9 and so on; super jumps and
        // doubles get no special spacing here.
        segment.transform.localPosition = new Vector3(0, m_partSize * (m_segments.Count + 1), 0);
        m_segments.Add(segment);
        return segment;
    }
}
