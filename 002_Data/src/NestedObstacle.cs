/*
 * Obstacle inside a container that can be switched between deadly and harmless, and can opt out of
 * chain breaking. InitPosition stores the local pose on its first call, and on later calls moves
 * the rigidbody back to that pose relative to the container. For this to work, the container must
 * already be the parent when OnAwake runs.
 */
using UnityEngine;

public class NestedObstacle : HitableObstacles {
	public bool isDeadly = true;
	public bool isStackable = true;

	private Transform m_container;
	
	private Vector3 m_initialPosition;
	private Quaternion m_initialRotation;
	private bool m_firstInit = true;
	
	private Transform m_transform;
	
	private Transform m_Transform { get {
			if (m_transform == null) {
				m_transform = transform;
			}
			return m_transform;
		}
	}
	
	protected override void OnAwake(){
		base.OnAwake();
		m_container = m_Transform.parent;
	}
	
	public override void InitPosition() {
		if (m_firstInit) {
			m_initialPosition = m_Transform.localPosition;
			m_initialRotation = m_Transform.localRotation;
			m_firstInit = false;
		} else {
			m_rigidbody.position = m_container.TransformPoint(m_initialPosition);
			m_rigidbody.rotation = m_container.rotation * m_initialRotation;
		}
	}
	
	public override void OnHitEnter(PlayerInfo player) {
		if (isDeadly) {
			base.OnHitEnter (player);
		}
	}
	
	protected override void CheckForStackedObjects(){
		if (isStackable) {
			base.CheckForStackedObjects();
		}
	}
}
