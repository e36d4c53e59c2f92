/*
 * Before each cull of the camera on this GameObject, publishes its camera-to-world and
 * world-to-camera matrices as global shader values.
 */
using UnityEngine;

public class CurvatureMatrices : MonoBehaviour {
	public CurvatureMatrices() {}
	void OnPreCull() {
		
		Shader.SetGlobalMatrix("_Camera2World", GetComponent<Camera>().cameraToWorldMatrix);
		Shader.SetGlobalMatrix("_World2Camera", GetComponent<Camera>().worldToCameraMatrix);
	}
}
