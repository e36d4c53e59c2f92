/*
 * Ground segment builder for the VISION map.
 */
using UnityEngine;

public class BuildSegmentVision : BuildGroundSegment {
	public BuildSegmentVision(string name) : base(name) {
		m_mapType = MapType.VISION;
	}
}
