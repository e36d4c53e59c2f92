/*
 * Keeps the player's blob shadow on the ground under the character. The character model in use
 * lists its shadow targets in followTargets, and SetFollowTarget chooses which kind the shadow
 * follows. Each LateUpdate the shadow is put on the floor found under that target, and it shrinks
 * as the target rises; with no floor below it is hidden. Death hides it until the player is reset
 * or respawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlobShadowManager : MonoBehaviour {

	public static BlobShadowManager Instance { get; private set; }

	// The shadow object moved under the target.
	public Transform shadow;

	// Targets of the active character model (CharacterAnimation fills this list).
	public List<BlobShadowTarget> followTargets = new List<BlobShadowTarget>();

	// Height above the floor the shadow is drawn at, how far down the floor is looked for, and
	// the height at which the shadow has shrunk to its smallest size.
	public float groundOffset = 0.02f;
	public float maxFloorDistance = 50.0f;
	public float fadeHeight = 10.0f;
	public float minScale = 0.3f;

	private BlobShadowTargetType m_followType = BlobShadowTargetType.SKATEBOARD;
	private bool m_isDead;
	private Vector3 m_shadowScale = Vector3.one;
	private int m_floorMask;

	void Awake() {
		Instance = this;
		m_floorMask = LayerMask.GetMask("Floor");
		if(shadow != null) {
			m_shadowScale = shadow.localScale;
		}
	}

	public void SetFollowTarget(BlobShadowTargetType type) {
		m_followType = type;
	}

	/// <summary>
	/// Back to the start of a run: the shadow shows again under the skateboard.
	/// </summary>
	public void Reset() {
		m_isDead = false;
		m_followType = BlobShadowTargetType.SKATEBOARD;
		ShowShadow(true);
	}

	public void Death() {
		m_isDead = true;
		ShowShadow(false);
	}

	public void HandleRespawn() {
		m_isDead = false;
		ShowShadow(true);
	}

	void LateUpdate() {
		if(shadow == null || m_isDead) {
			return;
		}

		Transform target = GetTarget();
		RaycastHit hit;
		if(target == null || !Physics.Raycast(target.position + Vector3.up * 0.5f, Vector3.down, out hit, maxFloorDistance, m_floorMask)) {
			ShowShadow(false);
			return;
		}

		ShowShadow(true);
		Vector3 floorPoint = target.position;
		floorPoint.y = hit.point.y + groundOffset;
		shadow.position = floorPoint;

		float height = target.position.y - hit.point.y;
		float scale = Mathf.Lerp(1.0f, minScale, Mathf.Clamp01(height / fadeHeight));
		shadow.localScale = m_shadowScale * scale;
	}

	private Transform GetTarget() {
		for(int i = 0; i < followTargets.Count; i++) {
			BlobShadowTarget target = followTargets[i];
			if(target != null && (int)target.targetType == (int)m_followType) {
				return target.transform;
			}
		}
		return null;
	}

	private void ShowShadow(bool show) {
		if(shadow != null && shadow.gameObject.activeSelf != show) {
			shadow.gameObject.SetActive(show);
		}
	}
}
