/*
 * Hides one obstacle part when it is removed with the explode flag, deactivating it if no
 * explosion plays, and reactivates it on reset.
 */
using UnityEngine;

public class VisibilityChild : Visibility {

	public HitableObstacles m_ParentHitableObstacle;
	
	void Awake () {
	}
	
	void Update () {
	}
	
	public override void RemoveObject(bool explodeEffect = false)
	{
        // Without the explode flag this call leaves the object as it is.
        if(explodeEffect)
        {
           bool result = RemoveWithExplodeEffect();
           if (!result)
           {
              gameObject.SetActive(false);
           }
        }
	}

    protected override void Remove ()
    {

    }

	public override void Reset()
	{
		gameObject.SetActive(true);
	}
}
