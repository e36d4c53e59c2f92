using UnityEngine;
using System.Collections.Generic;

/**
 * Saves all animation paths for LeanTween in a dictionary which
 * can be then easily accessed.
 */
public class LTAnimations : MonoBehaviour {
	#region --- Settings ---
	
	// Derived properties
	public static LTAnimations Instance{private set; get;}

	// LeanTweenPaths
	public Dictionary<LTAnimationID, LeanTweenPath> ltPaths;
	
	#endregion
	#region --- Init --- 

	/**
	 * Called when behaviour is first initialized.
	 */
	void Awake() {
		Instance = this;
		ltPaths = new Dictionary<LTAnimationID, LeanTweenPath>();
	}
	
	#endregion
}
