/*
 * Segment object for a currency placement, adding an integer size and a float distance to the base
 * placement data.
 */
using UnityEngine;

public class CurrencyObject : SegmentObject{
	public int size;
	public float distance;

	public CurrencyObject(string type,ModelCategory modelCategory, Vector3 position, Quaternion quaternion, string path, int size, float distance) : base(type,modelCategory,position,quaternion, path){
		this.size = size;
		this.distance = distance;
	}

}
