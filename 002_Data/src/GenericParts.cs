/*
 * Inspector slots for the icosa, octa, tetra and hot spot prefabs.
 */
using UnityEngine;

public class GenericParts : MonoBehaviour {
	public GameObject m_icosa;
	public GameObject m_octa;
	public GameObject m_tetra;
	public GameObject m_hotSpot;
}
