/*
 * Segment object for a double ramp that keeps a list of child segment objects placed together with
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleRampObject : SegmentObject{
	public List<SegmentObject> childrenList;

	public DoubleRampObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path ,List<SegmentObject> childrenList) : base(type,modelCategory,position,quaternion, path){
		this.childrenList = childrenList;
	}

}
