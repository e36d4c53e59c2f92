/*
 * Pools reusable scene objects that implement IPooledObject, keyed by name. Init runs as a
 * coroutine after Awake. It builds the key-to-prefab table from segmentResources followed by
 * additionalResources, and adopts existing children of objectPoolContainer as idle objects.
 * GetObject hands out the first idle instance for a key, or instantiates the prefab when none is
 * stored, and records it as active. StoreObject resets an object, moves it to DEACTIVATE_POSITION
 * and queues it. LateUpdate later returns queued objects whose z is below zero to their pool and
 * deactivates them. Awake sets up state only in play mode, although the component also runs in
 * edit mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PooledResource {
	public GameObject resource;
	public string     key;
	public int        initialCount;
}

[ExecuteInEditMode]
public class ObjectsPoolManager : PSBehaviour {
	public Transform        objectPoolContainer;

    public PooledResource[] segmentResources;
    public PooledResource[] additionalResources;
    
	// Objects in the scene
    public Dictionary<string, List<IPooledObject>> m_objectsPool;
	private Dictionary<string, int> m_startupAmounts;
	
	/// <summary>
	/// Its z is -300. LateUpdate treats any z below zero as proof the move has been applied.
	/// </summary>
	private static Vector3 DEACTIVATE_POSITION = Vector3.forward * -300;
	
    private List<IPooledObject> m_activeObjects;
	private List<IPooledObject> m_deactivateList;
	private List<IPooledObject> m_removedList;
    private Dictionary<string, GameObject> m_resourcesList;
	
	// statics vars -------------------
	private static ObjectsPoolManager instance = null;
	
	// Methods -------------------
	public static ObjectsPoolManager GetInstance(){
		return instance;
	}
	
	public bool ContainsObject(string key){
		// The lookup upper-cases the key, as GetObject does.
		return m_resourcesList.ContainsKey(key.ToUpper());
	}
	
	public IPooledObject AddObject(string key, GameObject resource){
		key = key.ToUpper ();
		// Dictionary.Add throws on an existing key, so callers check ContainsObject first.
		m_resourcesList.Add (key, resource);
		Debug.LogWarning(String.Format("ObjectsPoolManager | ADD OBJECT | key:{0}", key));
		return GetObject (key);
	}
	
	public IPooledObject GetObject(string key) {
		key = key.ToUpper();
		if(m_objectsPool.ContainsKey(key)) {
            if(m_objectsPool[key].Count > 0) {
				// Takes the first idle instance and removes it from the idle list.
				IPooledObject pooledObject = m_objectsPool[key][0];
                m_objectsPool[key].Remove(pooledObject);

                m_activeObjects.Add(pooledObject);
				if(pooledObject!=null)
				{
					// Detaching from the container before activation puts the object at scene
					// root.
					pooledObject.cachedTransform.parent=null;
					pooledObject.cachedGameObject.SetActive(true);
					return pooledObject;
				}
				else
				{
					Debug.LogWarning("ObjectsPoolManager | GET OBJECT | OBJECT NULL: "+key);
					return null;
				}
            } else {
				Debug.LogWarning(String.Format("ObjectsPoolManager | GET OBJECT | key:{0} | Pooled Resource Count = 0 | Creating Instance.", key));
                // No idle instance: a new one is instantiated. CreateInstance also creates the
                // key's pool list, so the object can be stored later.
                IPooledObject newObject = CreateInstance(key);
				if(newObject != null) {
                    m_activeObjects.Add(newObject);
                }
                return newObject;
			}
		} 
        else {
            IPooledObject newObject = CreateInstance(key);
            if(newObject != null) {
                m_activeObjects.Add(newObject);
            }
            return newObject;
		}
	}
    
    public void StoreObject(IPooledObject pooledObject) {
        // The object's name is its pool key. A name not found is upper-cased and stripped of
        // "(CLONE)", for example "Ramp(Clone)" becomes "RAMP". The GameObject is renamed so later
        // lookups match directly.
        var name = pooledObject.cachedGameObject.name;
        if(!m_objectsPool.ContainsKey(name)) {
			pooledObject.cachedGameObject.name = name.ToUpper().Replace("(CLONE)", string.Empty);
			if(!m_objectsPool.ContainsKey(pooledObject.cachedGameObject.name)) {
                Debug.LogError(String.Format("ObjectsPoolManager | STORE OBJECT | name:{0} | Object Pool does not exist, Destroying.", pooledObject.cachedGameObject.name));
				Destroy(pooledObject.cachedGameObject);
                return;
            }
        } else {
            // An instance already idle in its pool is not added a second time.
            if(m_objectsPool[name].Contains(pooledObject)) {
                Debug.LogWarning(String.Format("ObjectsPoolManager | STORE OBJECT | name:{0} | Object already pooled! Skipping operation.", name));
				return;
            }
        }
        
		// Reset runs on every call; only the move and the queuing are guarded against a repeated
		// store.
		pooledObject.Reset();
		if(!m_deactivateList.Contains(pooledObject)) {
			var tr = pooledObject.cachedTransform;
			var rb = pooledObject.cachedRigidbody;
			// Inactive objects or those without a Rigidbody are placed through the transform.
			// Active physics bodies use MovePosition, which waits for the physics step, so
			// LateUpdate checks the position before pooling.
			if(!pooledObject.cachedGameObject.activeInHierarchy || rb == null) {
				tr.position = DEACTIVATE_POSITION;
				tr.rotation = Quaternion.identity;
			} 
			else {
				rb.MovePosition(DEACTIVATE_POSITION);
				rb.MoveRotation(Quaternion.identity);
			}
			m_deactivateList.Add(pooledObject);
		}
	}
	
	public void StoreAllObjects() {
		// StoreObject never changes m_activeObjects, so iterating it here is allowed; LateUpdate
		// removes the entries later.
		foreach(IPooledObject activeObject in m_activeObjects) {
			StoreObject(activeObject);
		}
	}
	
	// Mono Methods -------------------
    void Awake() {
        if(Application.isPlaying) {
            // Only the first instance creates the shared pool dictionary; the lists below are
            // created for each instance.
            if(instance == null) {
				instance = this;
				m_objectsPool = new Dictionary<string, List<IPooledObject>>();
			} 
		    m_activeObjects = new List<IPooledObject>();
			m_deactivateList = new List<IPooledObject>();
			m_removedList = new List<IPooledObject>();
			m_startupAmounts = new Dictionary<string, int>();
        }
	}
	
	void LateUpdate() {
		if(!Application.isPlaying) {
            return;
        }
		if(m_deactivateList.Count > 0) {
			for(int i = 0; i < m_deactivateList.Count; i++) {
				IPooledObject pooledObject = m_deactivateList[i];
				// Objects whose move has not landed yet stay queued and are checked again next
				// frame.
				if(pooledObject.cachedTransform.position.z < 0f) {
					m_removedList.Add(pooledObject);
					m_activeObjects.Remove(pooledObject);
					// StoreObject made sure this name is an existing pool key.
					m_objectsPool[pooledObject.cachedGameObject.name].Add(pooledObject);
					var rb = pooledObject.cachedRigidbody;
					if(rb != null) {
						rb.MovePosition(DEACTIVATE_POSITION);
					} 
					else {
						pooledObject.cachedTransform.position = DEACTIVATE_POSITION;
					}
                    pooledObject.cachedGameObject.SetActive(false);
				}
			}
			// Removal waits until after the loop so indices in the for loop above are not shifted
			// mid-iteration.
			foreach(var pooledObject in m_removedList) {
				m_deactivateList.Remove(pooledObject);
			}
			m_removedList.Clear();
		}
	}
    
    public void BuildPool() {
    }
	
    public IEnumerator Init () {
   		m_resourcesList = new Dictionary<string, GameObject>();
   		m_deactivateList = new List<IPooledObject>();
               
		// Segment entries come first: for example, 3 segment and 2 additional resources fill
		// indices 0–2 and 3–4.
		var poolObjects = new PooledResource[segmentResources.Length + additionalResources.Length];
		Array.Copy(segmentResources, poolObjects, segmentResources.Length);
		Array.Copy(additionalResources, 0, poolObjects, segmentResources.Length, additionalResources.Length);
     
		for(int i = 0; i < poolObjects.Length; ++i) {
			var resource = poolObjects[i];
			// On a duplicate key, the first prefab is kept and the later one is skipped.
			if(m_resourcesList.ContainsKey(resource.key)) {
				continue;
            }
			m_resourcesList.Add(resource.key, resource.resource);
			// An existing pool list is kept, so idle objects survive a repeated Init.
			if(!m_objectsPool.ContainsKey(resource.key)) {
				m_objectsPool.Add(resource.key, new List<IPooledObject>());
			}
		}

		for(int childIndex = 0; childIndex < objectPoolContainer.childCount; childIndex++) {
		    var childObject = objectPoolContainer.GetChild(childIndex);
		    var pooledObject = childObject.GetComponent(typeof(IPooledObject)) as IPooledObject;
		    if(pooledObject != null) {
			    // A child's name must equal a registered key exactly; otherwise the indexer
			    // throws.
			    m_objectsPool[pooledObject.cachedTransform.name].Add(pooledObject);
		    }
	    }
		
		// Clears references held by the temporary array.
		Array.Clear(poolObjects, 0, poolObjects.Length);
        // A single yield lets callers drive Init with StartCoroutine.
        yield return null;
    }

	private IPooledObject CreateInstance(string key) {
		// Needs both a known key and a non-null prefab. The new instance is returned only if it
		// carries an IPooledObject component; otherwise null is returned.
		if(m_resourcesList.ContainsKey(key) && m_resourcesList[key] != null) {
			if(!m_objectsPool.ContainsKey(key)) {
				m_objectsPool.Add(key, new List<IPooledObject>());
			}
            GameObject createdObject = GameObject.Instantiate(m_resourcesList[key]) as GameObject;
            IPooledObject pooledObject = createdObject.GetComponent(typeof(IPooledObject)) as IPooledObject;
            if(pooledObject == null) {
                return null;
            }
			return pooledObject;
		}
		Debug.LogError(String.Format("ObjectsPoolManager.CreateInstance() | key {0} | Not Found in ResourceList!", key));
		return null;
	}
}
