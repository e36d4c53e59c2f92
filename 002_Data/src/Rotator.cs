using UnityEngine;

public class Rotator : MonoBehaviour {
	
	public Vector3 angularVelocity = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(angularVelocity * Time.deltaTime);	
	}
}
