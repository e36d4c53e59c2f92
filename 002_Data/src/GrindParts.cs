/*
 * Prefab slots for tiled grind, deadly end and normal end pieces, in a low and a high set.
 */
using UnityEngine;

public class GrindParts : MonoBehaviour {
	public GameObject m_tiledGrind;
    public GameObject m_endDeath;
    public GameObject m_defaultEnd;

    public GameObject m_tiledHighGrind;
    public GameObject m_endDeathHigh;
    public GameObject m_defaultEndHigh;
}
