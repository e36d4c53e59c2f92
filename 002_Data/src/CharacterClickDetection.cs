/*
 * Raises CharacterClicked when this object's collider is clicked, if a handler is attached.
 */
using UnityEngine;

public class CharacterClickDetection : MonoBehaviour {

	public System.Action CharacterClicked;
	
	void OnMouseDown () {
		if (CharacterClicked != null)
			CharacterClicked();
	}
}
