/*
 * Holds four serialized edge values, which the empty Awake does not use.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixCornersTV : MonoBehaviour {

	[SerializeField] float Left;
	[SerializeField] float Top;
	[SerializeField] float Right;
	[SerializeField] float Bottom;

	void Awake () {
	}
}
