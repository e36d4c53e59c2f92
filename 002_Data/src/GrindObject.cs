/*
 * Segment object for a grind, holding the list of segment objects that make up that grind.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrindObject : SegmentObject{
	public List<SegmentObject> grindList;

	public GrindObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path, List<SegmentObject> grindList) : base(type,modelCategory,position,quaternion, path){
		this.grindList = grindList;
	}
}
