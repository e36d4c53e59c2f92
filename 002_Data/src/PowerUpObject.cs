/*
 * Segment object for a power-up, carrying its percentages as a map from string keys to string
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpObject : SegmentObject
{
	public Dictionary<string,string> percentages;

	public PowerUpObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path, Dictionary<string,string> percentages) : base(type,modelCategory,position,quaternion, path){
		this.percentages = percentages;
	}
}
