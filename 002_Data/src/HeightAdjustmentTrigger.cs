/*
 * Looks ahead of a running animal for obstacles on its way. While avoidObstacles is on, each
 * physics step it casts a ray forward on the Obstacle layer and reports the first obstacle found
 * through AvoidObstacle, so the animal can jump over it (WolfPowerUp). ObjectRaycast lets the
 * animal look further from any point, for example for an obstacle stacked on the first one.
 */
using UnityEngine;
using System;

public class HeightAdjustmentTrigger : MonoBehaviour {

	public bool avoidObstacles = true;

	// How far ahead obstacles are looked for.
	public float lookAheadDistance = 6.0f;

	public event Action<RaycastHit> AvoidObstacle;

	private int m_obstacleMask;

	void Awake() {
		m_obstacleMask = LayerMask.GetMask("Obstacle");
	}

	void FixedUpdate() {
		if(!avoidObstacles || AvoidObstacle == null) {
			return;
		}
		RaycastHit hit;
		if(ObjectRaycast(transform.position, out hit)) {
			AvoidObstacle(hit);
		}
	}

	/// <summary>
	/// Casts forward from origin; true with the first obstacle within the look-ahead distance.
	/// </summary>
	public bool ObjectRaycast(Vector3 origin, out RaycastHit hit) {
		return Physics.Raycast(origin, Vector3.forward, out hit, lookAheadDistance, m_obstacleMask);
	}
}
