/*
 * The pool handle of a track object (IPooledObject). It caches the object's components for
 * ObjectsPoolManager and MapManager, and once the player has run past the object it hands the
 * object back to the pool. RemoveObject takes it off the track at once, optionally shattering it
 * first when it carries a MeshExploder. Reset, which the pool calls when the object is stored,
 * resets its HitableObject and shows the shattered mesh again. A disabled Visibility (as the high
 * score scenery uses) leaves its object alone.
 */
using UnityEngine;

public class Visibility : MonoBehaviour, IPooledObject {

	// How far behind the player the object is returned to the pool.
	public float removeDistance = 20.0f;

	// Seconds the pieces of a shattered object stay before they are cleared.
	public float piecesLifeTime = 2.0f;

	// Optional blob shadow of the object; without one, a child named "shadow-square" is used.
	public GameObject shadow;

	private bool m_cached;
	private Rigidbody m_cachedRigidbody;
	private GameObject m_cachedGameObject;
	private Transform m_cachedTransform;
	private BoxCollider m_cachedBoxCollider;
	private GameObject m_cachedShadow;
	private HitableObject m_hitableObject;
	private MeshExploder m_exploder;
	private Transform m_player;
	private bool m_removed;

	#region IPooledObject
	public Rigidbody cachedRigidbody {
		get { CheckReferences(); return m_cachedRigidbody; }
	}

	public GameObject cachedGameObject {
		get { CheckReferences(); return m_cachedGameObject; }
	}

	public Transform cachedTransform {
		get { CheckReferences(); return m_cachedTransform; }
	}

	public BoxCollider cachedBoxCollider {
		get { CheckReferences(); return m_cachedBoxCollider; }
	}

	public GameObject cachedShadow {
		get { CheckReferences(); return m_cachedShadow; }
	}

	public Visibility visibility {
		get { return this; }
	}

	public HitableObject hitableObject {
		get { CheckReferences(); return m_hitableObject; }
	}

	public void CacheReferences() {
		m_cachedGameObject = gameObject;
		m_cachedTransform = transform;
		m_cachedRigidbody = GetComponent<Rigidbody>();
		m_cachedBoxCollider = GetComponent<BoxCollider>();
		m_hitableObject = GetComponent<HitableObject>();
		m_exploder = GetComponentInChildren<MeshExploder>();
		m_cachedShadow = shadow;
		if(m_cachedShadow == null) {
			Transform shadowTransform = m_cachedTransform.Find("shadow-square");
			if(shadowTransform != null) {
				m_cachedShadow = shadowTransform.gameObject;
			}
		}
		m_cached = true;
	}

	/// <summary>
	/// Called by the pool when the object is stored: the hitable state is reset and a shattered
	/// mesh is shown again.
	/// </summary>
	public virtual void Reset() {
		CheckReferences();
		if(m_exploder != null && m_exploder.gameObject != m_cachedGameObject) {
			m_exploder.gameObject.SetActive(true);
		}
		if(m_hitableObject != null) {
			m_hitableObject.Reset();
		}
	}
	#endregion

	#region Removing
	/// <summary>
	/// Takes the object off the track; with explodeEffect it shatters first when it can.
	/// </summary>
	public virtual void RemoveObject(bool explodeEffect = false) {
		if(explodeEffect && RemoveWithExplodeEffect()) {
			return;
		}
		Remove();
	}

	/// <summary>
	/// Shatters the object's mesh and removes the object. Returns false, doing nothing, when the
	/// object has no MeshExploder.
	/// </summary>
	public bool RemoveWithExplodeEffect() {
		CheckReferences();
		if(m_exploder == null) {
			return false;
		}
		// The flying pieces are cleared once they have fallen away.
		Destroy(m_exploder.Explode(false), piecesLifeTime);
		if(m_exploder.gameObject != m_cachedGameObject) {
			m_exploder.gameObject.SetActive(false);
		}
		Remove();
		return true;
	}

	/// <summary>
	/// Hands the object back to the pool (once until it is taken out of the pool again).
	/// </summary>
	protected virtual void Remove() {
		if(m_removed) {
			return;
		}
		m_removed = true;
		ObjectsPoolManager.GetInstance().StoreObject(this);
	}
	#endregion

	#region Mono Methods
	void OnEnable() {
		m_removed = false;
	}

	void Update() {
		if(m_player == null) {
			GameLogic gameLogic = GameLogic.GetInstance();
			if(gameLogic == null || gameLogic.player == null) {
				return;
			}
			m_player = gameLogic.player.transform;
		}
		CheckReferences();
		if(!m_removed && m_cachedTransform.position.z + removeDistance < m_player.position.z) {
			Remove();
		}
	}
	#endregion

	private void CheckReferences() {
		if(!m_cached) {
			CacheReferences();
		}
	}
}
