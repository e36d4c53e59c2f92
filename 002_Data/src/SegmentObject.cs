/*
 * Base placement record for anything in a segment: its type string, ModelCategory, position,
 * rotation and path. The long constructor first chains to the short one for those five values,
 * then adds scale, shadow, speed, bounciness and arrival settings.
 */
using UnityEngine;

public class SegmentObject
{
	public string type;
	public ModelCategory modelCategory;
	public Vector3 position;
	public Quaternion quaternion;
	public Vector3 scale;
	public bool enableShadow;

	public float playerDistance;
	public float speed;
	public float bounciness;
	public bool matchPlayerArrival;
	public bool awaitDoubleRamp;
	public bool useStartPoint;
	public Vector3 arrivalStartPoint;
	public string path;
	
	public SegmentObject(string type,ModelCategory modelCategory,Vector3 position,Vector3 scale, Quaternion quaternion,bool enableShadow ,float playerDistance ,float speed, float bounciness ,bool matchPlayerArrival , bool awaitDoubleRamp , bool useStartPoint  , Vector3 arrivalStartPoint , string path) : this(type, modelCategory, position, quaternion, path) {
		this.scale = scale;
		this.enableShadow = enableShadow;
		this.playerDistance = playerDistance;
		this.bounciness = bounciness;
		this.matchPlayerArrival = matchPlayerArrival;
		this.awaitDoubleRamp = awaitDoubleRamp;
		this.useStartPoint = useStartPoint;
		this.arrivalStartPoint = arrivalStartPoint;
		this.speed = speed;
	}

	/// <summary>
	/// Used on its own, this constructor leaves scale at Vector3.zero, every bool false and every
	/// float 0, so callers that rely on scale must set it.
	/// </summary>
	public SegmentObject(string type,ModelCategory modelCategory,Vector3 position,Quaternion quaternion, string path) {
		this.type = type;
		this.modelCategory = modelCategory;
		this.position = position;
		this.quaternion = quaternion;
		this.path = path;
	}
}
