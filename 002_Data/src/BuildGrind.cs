/*
 * Builds a grind rail from tiled parts plus one end piece under an adopted parent. Parts are told
 * apart by name: "GrindTemplate" counts as low (4.5 long) and any other name as high (5.2). The
 * end counts as low when it is named "GrindEndTemplate" or "GrindEndDeathTemplate". LoadFromScene
 * must run first to set the parent and scale. Init then creates the end before the first tile,
 * because creating a tile repositions the end. Every added or removed tile keeps the low and high
 * counts in step and moves the end to where a next tile of the end's height would go.
 */
using UnityEngine;

public class BuildGrind : BuildElement
{
    public static float GRIND_PART_SIZE_LOW = 4.5f;
    public static float GRIND_PART_SIZE_HIGH = 5.2f;

    private Vector3 m_scale;
    private Vector3 scale { set { m_scale = value; } }

    /// <summary>
    /// Counted only by CreatePart and RemoveLastPart; parts found by LoadFromScene aren't counted.
    /// </summary>
    protected int m_lowCount;
    protected int m_highCount;

    GameObject m_endPart;
    GameObject m_lastBoxCollider;
    /// <summary>
    /// The base part length is 0; grind layout uses the two grind constants instead.
    /// </summary>
    public BuildGrind() : base(0)
    {
        m_lowCount = 0;
        m_highCount = 0;
    }

    public bool isLowerEndPart()
    {
        return m_endPart.name == "GrindEndTemplate" || m_endPart.name == "GrindEndDeathTemplate";
    }

    public bool isFinishDeath()
    {
        return m_endPart.name == "GrindEndDeathTemplateHigh" || m_endPart.name == "GrindEndDeathTemplate";
    }

    public void Init(GameObject defaultEnd, GameObject grindPart, bool low)
    {
        ChangeEnd(defaultEnd, low);
        CreatePart(grindPart, low);
    }

    /// <summary>
    /// Example: two low parts and one high part give 9 + 5.2 = 14.2.
    /// </summary>
    public float GetSizeForEndPart()
    {
        return m_lowCount * GRIND_PART_SIZE_LOW + m_highCount * GRIND_PART_SIZE_HIGH;
    }

    public float GetSizeForTheRest()
    {
        // The first part counts half its length and each later one its full length, so low, low,
        // high gives 2.25 + 4.5 + 5.2 = 11.95.
        if (m_segments.Count >= 1)
        {
            float sizeGrind = 0;
            if (m_segments[0].name == "GrindTemplate")
            {
                sizeGrind += GRIND_PART_SIZE_LOW * 0.5f;
            }
            else
            {
                sizeGrind += GRIND_PART_SIZE_HIGH * 0.5f;
            }
            for (int i = 1; i < m_segments.Count; i++)
            {
                if (m_segments[i].name == "GrindTemplate")
                {
                    sizeGrind += GRIND_PART_SIZE_LOW;
                }
                else
                {
                    sizeGrind += GRIND_PART_SIZE_HIGH;
                }
            }
            return sizeGrind;
        }
        return 0;
    }

    public void NewPart(GameObject prefab, bool low)
    {
        CreatePart(prefab, low);
    }

    public void ChangeEnd(GameObject newEndPrefab, bool low)
    {
        if (!newEndPrefab)
        {
            Debug.LogWarning("There is no End prefab in the Grind Parts component.Please drag and drop the prefab you want to use to GrindParts component in Grind game object.");
        }
        else
        {
            CreateEndPart(newEndPrefab);
            UpdateEndPartPosition(low);
        }
    }

    public override void RemoveLastPart()
    {
        // At least one tile always remains.
        if (m_segments.Count <= 1)
        {
            return;
        }

        if (m_segments.Count <= 0)
        {
            return;
        }
        GameObject part = m_segments[m_segments.Count - 1];
        if (part.name == "GrindTemplate")
        {
            m_lowCount--;
        }
        else
        {
            m_highCount--;
        }
        m_segments.RemoveAt(m_segments.Count - 1);
        GameObject.DestroyImmediate(part);
        UpdateEndPartPosition(m_endPart.name == "GrindEndTemplate"|| m_endPart.name == "GrindEndDeathTemplate");

    }

    public override string LoadFromScene(GameObject parent)
    {
        string name = base.LoadFromScene(parent);
        m_scale = parent.transform.localScale; 
        foreach (Transform child in parent.transform)
        {
            GrindPart grindPart = child.GetComponent<GrindPart>();
            if (grindPart)
            {
                // Each GrindPart child sets the parent's GrindParts prefab references from
                // Resources.
                parent.GetComponent<GrindParts>().m_defaultEnd = Resources.Load<GameObject>("Prefabs/Grind/GrindEndTemplate");
                parent.GetComponent<GrindParts>().m_defaultEndHigh = Resources.Load<GameObject>("Prefabs/Grind/GrindEndTemplateHigh");
                parent.GetComponent<GrindParts>().m_endDeath = Resources.Load<GameObject>("Prefabs/Grind/GrindEndDeathTemplate");
                parent.GetComponent<GrindParts>().m_endDeathHigh = Resources.Load<GameObject>("Prefabs/Grind/GrindEndDeathTemplateHigh");
                parent.GetComponent<GrindParts>().m_tiledGrind = Resources.Load<GameObject>("Prefabs/Grind/GrindTemplate");
                parent.GetComponent<GrindParts>().m_tiledHighGrind = Resources.Load<GameObject>("Prefabs/Grind/GrindTemplateHigh");
                // An end or end-death part becomes the end piece, and a later one replaces it
                // after the error; all other grind parts become tiles in hierarchy order.
                if (grindPart.type == GrindPart.GrindPartType.END_PART ||
                    grindPart.type == GrindPart.GrindPartType.END_DEATH_PART)
                {
                    if (m_endPart)
                    {
                        Debug.LogError("BuildGrind: LoadFromScene. The grind element is incorrect. More than one Grind detected");
                    }
                    m_endPart = grindPart.gameObject;
                }
                else
                {
                    m_segments.Add(grindPart.gameObject);
                }
            }
        }
        return name;
    }

    protected GameObject CreatePart(GameObject prefab, bool low)
    {
        GameObject segment = GameObject.Instantiate(prefab);
        // the parts are told apart by their prefab's name
        segment.name = prefab.name;
        segment.transform.parent = m_parent.transform;
        segment.transform.localPosition = Vector3.zero;
        float posZ = 0;
        // The first tile sits at z 0. Each later one goes at the measured length plus half its own
        // length, so after one low tile a second low tile goes to 2.25 + 2.25 = 4.5.
        if (m_segments.Count >= 1)
        {
            posZ = GetSizeForTheRest();
            if (low)
            {
                posZ += GRIND_PART_SIZE_LOW*0.5f;
            }
            else
            {
                posZ += GRIND_PART_SIZE_HIGH * 0.5f;
            }
        }
        segment.transform.localPosition = new Vector3(0, 0, posZ);        
        m_segments.Add(segment);
        if (low)
        {
            m_lowCount++;
        }
        else
        {
            m_highCount++;
        }
        // Tags the tile so that a later LoadFromScene recognises it.
        if (!segment.GetComponent<GrindPart>())
        {
            segment.AddComponent<GrindPart>().type = GrindPart.GrindPartType.NORMAL_PART;            
        }
        // Applies the parent scale captured in LoadFromScene.
        segment.transform.localScale = m_scale;
        // Needs m_endPart to be set already, which Init ensures by creating the end first.
        UpdateEndPartPosition(m_endPart.name == "GrindEndTemplate" || m_endPart.name == "GrindEndDeathTemplate");
        return segment;
    }

    /// <summary>
    /// Uses the same offset rule as CreatePart, with low chosen by the end's own height.
    /// </summary>
    void UpdateEndPartPosition(bool low)
    {
        Vector3 localPosition = m_endPart.transform.localPosition;
        float posZ = 0;
        if (m_segments.Count >= 1)
        {
            posZ = GetSizeForTheRest();
            if (low)
            {
                posZ += GRIND_PART_SIZE_LOW*0.5f;
            }
            else
            {
                posZ += GRIND_PART_SIZE_HIGH*0.5f;
            }
        }
        localPosition.z = posZ;
        m_endPart.transform.localPosition = localPosition;
    }

    void CreateEndPart(GameObject endPart)
    {
        if (m_endPart)
        {
            // When replacing, the previous end is destroyed first.
            GameObject.DestroyImmediate(m_endPart);
        }
        GameObject segment = GameObject.Instantiate(endPart);
        if (!segment)
        {
            Debug.LogWarning("There is no End prefab in the Grind Parts component.Please drag and drop the prefab you want to use to GrindParts component in Grind game object.");
            return;
        }
        // Instantiate appends "(Clone)" to names, so the prefab name is restored for the name
        // checks.
        segment.name = endPart.name;
        segment.transform.parent = m_parent.transform;
        segment.transform.localPosition = Vector3.zero;
        if (!segment.GetComponent<GrindPart>())
        {
            // Prefabs without a GrindPart default to a plain end, not an end-death.
            segment.AddComponent<GrindPart>().type = GrindPart.GrindPartType.END_PART;
        }

        m_endPart = segment;
        m_endPart.transform.localScale = m_scale;
    }
}
