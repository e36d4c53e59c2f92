/*
 * Each frame, in edit mode too, it copies its position into its owner's arrival start point, and
 * it draws its icon above itself while its owner is selected.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StartMarker : MonoBehaviour {

	[HideInInspector]
	public MovingObstaclesBehaviour owner = null;

	[HideInInspector]
	public bool ownerSelected = false;

	void Update() {
		if (owner != null) {
			owner.m_arrivalStartPoint = transform.position;
		}
	}

	void OnDrawGizmos() {
		if (ownerSelected) {
			Gizmos.DrawIcon (transform.position + Vector3.up * transform.localScale.y, "StartMarkerGizmo.png");		
		}
	}
}
