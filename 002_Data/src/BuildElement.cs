/*
 * Lays out a row of GameObject parts under one parent and measures its length. m_segments holds
 * the parts in order. LoadFromScene adopts a parent and destroys the one held before, NewPart
 * appends through CreatePart, and RemoveFirstPart and RemoveLastPart destroy parts at either end.
 * Both the length and each new part's z use the same weights: super-jump starts count 75, doubles
 * count 150, and other parts count multiples of m_partSize, which each subclass passes in.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BuildElement
{
    protected float m_SuperJumpSize;
    protected float m_doubleSegmentSize;
    protected float m_partSize;

    protected GameObject m_parent;
    protected List<GameObject> m_segments;

    public BuildElement(float partSize)
    {
        m_SuperJumpSize = 75f;
        m_doubleSegmentSize = 150f;
        m_partSize = partSize;
        m_segments = new List<GameObject>();
    }

    public virtual float GetSize()
    {
        return GetDirectSize();
    }

    float GetDirectSize()
    {
        int size = 0;
        int superJump = 0;
        int doubles = 0;

        for (int i = 0; i < m_segments.Count; i++)
        {
            if (m_segments[i].GetComponent<SegmentPart>() && m_segments[i].GetComponent<SegmentPart>().type == SegmentPartType.SUPERJUMP_BEGIN)
            {
                ++superJump;
            }
            else if (m_segments[i].GetComponent<SegmentPart>() && m_segments[i].GetComponent<SegmentPart>().type == SegmentPartType.DOUBLE)
            {
                ++doubles;
            }
            else
            {
                // Other parts count one unit per full 100 of collider depth, so a depth of 250
                // counts 2 and anything under 100 counts 0; parts without a collider count 1.
                var boxCollider = m_segments[i].GetComponentInChildren<BoxCollider>();
                if (boxCollider != null)
                {
                    size += Mathf.FloorToInt((boxCollider.size.z / 100f)); 
                }
                else
                {
                    ++size;
                }
            }
        }
        // Example with m_partSize 4: three one-unit parts and one super-jump start give 12 + 75 =
        // 87.
        return size * m_partSize + superJump * m_SuperJumpSize + doubles * m_doubleSegmentSize;
    }

    public virtual void Release()
    {
        if (m_parent)
        {
            // Destroying the parent also destroys every part under it.
            GameObject.DestroyImmediate(m_parent);
        }
    }

    public virtual void NewPart(GameObject prefab)
    {
        CreatePart(prefab);
    }

    public virtual string LoadFromScene(GameObject parent)
    {
        Release();
        m_parent = parent;
        return m_parent.gameObject.name;
    }

    protected virtual GameObject CreatePart(GameObject prefab)
    {
        GameObject segment = prefab != null ? GameObject.Instantiate(prefab) : new GameObject();
        segment.transform.parent = m_parent.transform;
        segment.transform.localPosition = Vector3.zero;
        int superjumps = GetSuperJumps();
        int doubleSegments = GetDoubleSegments();
        // Places the part after all existing ones: with size 4, five parts of which one is a
        // super-jump start give z = 4 × 4 + 75 = 91. Here plain parts count one unit each,
        // regardless of collider depth.
        segment.transform.localPosition = new Vector3(0, 0, m_partSize * (m_segments.Count - superjumps - doubleSegments) + superjumps * m_SuperJumpSize + doubleSegments * m_doubleSegmentSize);
        m_segments.Add(segment);
        return segment;
    }

    protected int GetSuperJumps()
    {
        int numSuperJumps = 0;
        for (int i = 0; i < m_segments.Count; i++)
        {
            // Destroyed parts compare false through Unity's object test and are skipped.
            if (m_segments != null && m_segments[i] && m_segments[i].GetComponent<SegmentPart>()
                && m_segments[i].GetComponent<SegmentPart>().type == SegmentPartType.SUPERJUMP_BEGIN)
            {
                numSuperJumps++;
            }
        }
        return numSuperJumps;
    }

    protected int GetDoubleSegments()
    {
        int numDoubleSegments = 0;
        for (int i = 0; i < m_segments.Count; i++)
        {
            if (m_segments != null && m_segments[i] && m_segments[i].GetComponent<SegmentPart>()
                && m_segments[i].GetComponent<SegmentPart>().type == SegmentPartType.DOUBLE)
            {
                numDoubleSegments++;
            }
        }
        return numDoubleSegments;
    }

    public virtual void RemoveFirstPart()
    {
        if (m_segments.Count <= 0)
        {
            return;
        }
        GameObject part = m_segments[0];
        m_segments.RemoveAt(0);
        // The remaining parts keep their positions.
        GameObject.DestroyImmediate(part);
    }

    public virtual void RemoveLastPart()
    {
        if (m_segments.Count <= 0)
        {
            return;
        }
        GameObject part = m_segments[m_segments.Count - 1];
        m_segments.RemoveAt(m_segments.Count - 1);
        GameObject.DestroyImmediate(part);
    }
}
