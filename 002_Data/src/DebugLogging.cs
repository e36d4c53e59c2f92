/*
 * Debug log sink that PSBehaviour finds on the same GameObject. Print writes the message to the
 * console, prefixed with the object's name, while logging is enabled.
 */
using UnityEngine;

public class DebugLogging : MonoBehaviour {

	public bool enableLogging = true;

	public void Print(string message) {
		if(enableLogging) {
			Debug.Log(string.Format("[{0}] {1}", gameObject.name, message));
		}
	}
}
