/*
 * Shared builder base for ground and sky segments. It creates hot spots, collectables, obstacles
 * and decoration as children of the segment object. Objects that need lane and level placement get
 * a path component, chosen by name or by the element component already present, with sky mode set
 * when this builder is a BuildSkySegment.
 */
using UnityEngine;

public abstract class GenericBuildSegment : BuildElement
{
	public GenericBuildSegment(float partSize) : base(partSize) {
	}
	
    #region Spawn items
    public virtual void AddHotSpotItem() {
		// The hot spot item is a visible cube with a trigger collider; AddHotSpotPowerUp makes an
		// empty object with only a trigger box.
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.GetComponent<Collider>().isTrigger = true;
        
		go.name ="HotSpotItem";
        AddPathComponent(go);
        go.transform.parent = m_parent.transform; 
    }

    public virtual void AddHotSpotPowerUp() {
        GameObject go = new GameObject();
        go.AddComponent<BoxCollider>().isTrigger = true;
        
		go.name = "HotSpot";
        AddPathComponent(go);
        go.transform.parent = m_parent.transform;
    }

	public virtual void CreateGraphicSegment(string mapName, string name) {
		GameObject go = new GameObject ();

		SetGameobject (go, false);
	}

    public virtual void CreateCollectable(string name) {
        GameObject go = new GameObject();
        SetGameobject(go, true);
    }

    public virtual void CreateAestheticObject(string name) {
        GameObject go = new GameObject();
        SetGameobject(go, false);
    }

    public virtual void CreateObstacle(string name) {
        GameObject go = new GameObject();
        SetGameobject(go, true);
    }

    /// <summary>
    /// The world position is zeroed before parenting, so the object starts at the world origin, and
    /// its children are hidden from the hierarchy.
    /// </summary>
    protected virtual void SetGameobject(GameObject gObjct, bool addPath) {
        if (addPath) {
            AddPathComponent(gObjct);
        }
            
        gObjct.transform.position = Vector3.zero;
        gObjct.transform.parent = m_parent.transform;

        foreach (Transform child in gObjct.transform) {
            child.gameObject.hideFlags = HideFlags.HideInHierarchy;
        }
    }

    #endregion

    protected virtual void AddPathComponent(GameObject go) {
		// Exact names select the double-width element; objects that already have a ramp or
		// currency element only get sky mode set, and everything else gets a plain PathElement.
		if(go.name.Equals("ContainerDouble") || go.name.Equals("ContainerPlankDouble") || go.name.Equals("WoodenPlankDouble")) {
			go.AddComponent<DoublePathElement>().isSkySegment = (this is BuildSkySegment);
		} else if(go.GetComponent<DoubleRampElement>()!=null) {
			go.GetComponent<DoubleRampElement>().isSkySegment = (this is BuildSkySegment);
		} else if(go.GetComponent<CurrenciesElement>()!=null) {
			go.GetComponent<CurrenciesElement>().isSkySegment = (this is BuildSkySegment);
		} else {
			go.AddComponent<PathElement>().isSkySegment = (this is BuildSkySegment);
		}
    }
}
