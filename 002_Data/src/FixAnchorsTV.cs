/*
 * Stores four inspector-set float bounds for X and Y, kept private but editable in the editor.
 */
using UnityEngine;

public class FixAnchorsTV : MonoBehaviour {
    
	[SerializeField]
	private float MinX;
	[SerializeField]
	private float MaxX;
	[SerializeField]
	private float MinY;
	[SerializeField]
	private float MaxY;
	
	// Use this for initialization
	void Awake () {
		}
}
