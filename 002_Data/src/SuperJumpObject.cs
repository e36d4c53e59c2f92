/*
 * Segment object for a super jump, storing an end position in addition to the base position.
 */
using UnityEngine;

public class SuperJumpObject : SegmentObject{
	public Vector3 endPosition;

	public SuperJumpObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path, Vector3 end) : base(type,modelCategory,position,quaternion, path){
		endPosition = end;
	}
}
