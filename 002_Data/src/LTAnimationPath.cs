using UnityEngine;

/**
 * Keeps track of LTPath for easy animations.
 * This should be attached to a GameObject with a LeanTweenPath.
 */
public class LTAnimationPath : MonoBehaviour {
		
	// Animation id to be used for playing the path
	public LTAnimationID animationID;
	
	/**
	 * Called when behaviour is first initialized.
	 */
	void Start() {
		SetPath();
	}
	
	void OnEnable() {
		SetPath();
	}
	
	void SetPath() {
		if(LTAnimations.Instance == null) 
			return;
		
		var dicPaths = LTAnimations.Instance.ltPaths;
		if(!dicPaths.ContainsKey(animationID))
			dicPaths.Add(animationID, GetComponent<LeanTweenPath>());
		else 
			dicPaths[animationID] = GetComponent<LeanTweenPath>();
	}
}
