/*
 * Sets the HEART map type in Awake, before Start loads the build segment.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HeartSegment : GroundSegment {
	
	#region Unity Functions
	void Awake () {
		mapType = MapType.HEART;
	}
	#endregion

}
