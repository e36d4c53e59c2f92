/*
 * A segment object that also stores a Vector3 for the next bird's position.
 */
using UnityEngine;

public class BirdJumpObject : SegmentObject{
	public Vector3 nextBird;

	public BirdJumpObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path,Vector3 nextBird) : base(type,modelCategory,position,quaternion, path){
		this.nextBird = nextBird;
	}

}
