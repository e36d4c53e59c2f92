/*
 * Box trigger that forwards the enter and exit of solid colliders to assigned callbacks, but only
 * while active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObstructionSubTrigger : MonoBehaviour {

	public Action<Collider> TriggerEnter;
	public Action<Collider> TriggerExit;

	private bool m_isActive;
	private List<Collider> m_hitObjects;
	private BoxCollider m_collider;
    private Vector3 m_fullSize;
    private Vector3 m_smallSize;

	/// <summary>
	/// Starts shrunk to a 0.01 cube, so it overlaps almost nothing until SetActive(true) restores
	/// the authored size.
	/// </summary>
	private void Awake() {
	    m_hitObjects = new List<Collider>();
	    m_collider = GetComponent<BoxCollider>();
	    m_fullSize = m_collider.size;
	    m_smallSize = Vector3.one * 0.01f;
	    m_collider.size = m_smallSize;
	}
	
	private void OnTriggerEnter(Collider other) {
		if (m_isActive && !other.isTrigger && TriggerEnter != null) {
			TriggerEnter(other);
		}
	}

	private void OnTriggerExit(Collider other) {
		if (m_isActive && !other.isTrigger && TriggerExit != null) {
			TriggerExit(other);
		}
	}

	/// <summary>
	/// The flag and the size change together. On deactivation m_isActive is already false when the
	/// box shrinks, so any exits that result are not forwarded.
	/// </summary>
	public void SetActive(bool isActive) {
		m_isActive = isActive;
		m_collider.size = isActive ? m_fullSize : m_smallSize;
	}
}
