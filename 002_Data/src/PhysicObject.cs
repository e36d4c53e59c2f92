/*
 * Segment object for a physical segment part, adding its SegmentPartType and a float size;
 * SegmentDataInGame treats a segment with none of these as a sky segment.
 */
using UnityEngine;

public class PhysicObject : SegmentObject{
	public float size;
	public SegmentPartType segmentType;

	public PhysicObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path,SegmentPartType segmentType,float size ) : base(type,modelCategory,position,quaternion, path){
		this.segmentType = segmentType;
		this.size = size;
	}

}
