/*
 * Trigger box stretched each frame between the camera and the player, so that it overlaps the
 * scenery hiding the player. ObstructionHandler sets the two transforms and the callbacks; the
 * enter and exit of solid colliders are handed to them, and the sub-trigger (a child box) is
 * switched on while the box follows.
 */
using UnityEngine;
using System;

public class ObstructionTrigger : MonoBehaviour {

	public Transform cameraTransform;
	public Transform targetTransform;
	public ObstructionSubTrigger subTrigger;

	public Action<Collider> TriggerEnter;
	public Action<Collider> TriggerExit;

	// Width and height of the box around the line of sight, and the length left free at each end.
	public float thickness = 1.0f;
	public float endMargin = 0.5f;

	private BoxCollider m_collider;
	private Transform m_transform;
	private bool m_following;

	void Awake() {
		m_transform = transform;
		m_collider = GetComponent<BoxCollider>();
	}

	void LateUpdate() {
		bool follow = cameraTransform != null && targetTransform != null;
		if(follow != m_following) {
			m_following = follow;
			if(subTrigger != null) {
				subTrigger.SetActive(follow);
			}
		}
		if(!follow) {
			return;
		}

		Vector3 from = cameraTransform.position;
		Vector3 to = targetTransform.position;
		Vector3 line = to - from;
		float length = Mathf.Max(0.0f, line.magnitude - 2.0f * endMargin);

		m_transform.position = (from + to) * 0.5f;
		if(line.sqrMagnitude > 0.0f) {
			m_transform.rotation = Quaternion.LookRotation(line);
		}
		if(m_collider != null) {
			m_collider.center = Vector3.zero;
			m_collider.size = new Vector3(thickness, thickness, length);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(!other.isTrigger && TriggerEnter != null) {
			TriggerEnter(other);
		}
	}

	void OnTriggerExit(Collider other) {
		if(!other.isTrigger && TriggerExit != null) {
			TriggerExit(other);
		}
	}
}
