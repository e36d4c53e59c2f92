/*
 * Holds public X and Y values, which the empty Awake does not use.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixPositionTV : MonoBehaviour {

	public float X = 0f;
	public float Y = 0f;

	void Awake () {
	}
}
