/*
 * Ground segment builder for the WARRIOR map.
 */
using UnityEngine;

public class BuildSegmentWarrior : BuildGroundSegment {
	public BuildSegmentWarrior(string name) : base(name) {
		m_mapType = MapType.WARRIOR;
	}
}
