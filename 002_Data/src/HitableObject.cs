/*
 * Base of every track object the player can touch. CharacterScript calls OnHitEnter and
 * OnHitExit with the player's info when the player's collider enters or leaves this object's
 * trigger; the subclasses decide what the contact does. Awake caches the object's Visibility
 * (its pool handle, which returns it to ObjectsPoolManager) and Rigidbody, then calls OnAwake;
 * Start calls OnStart, which records the start position unless one was already given.
 * MapManager gives pooled obstacles their start position and calls InitPosition each time it
 * places one. ObstructionHandler swaps the materials for the camera's see-through material while
 * the object hides the player, and Reset (called when the object is pooled) makes it solid again.
 */
using UnityEngine;
using System;

public class HitableObject : MonoBehaviour {

	// Raised by breakable subclasses when they are knocked away and when they are reset.
	public Action OnBreak;
	public Action OnReset;

	protected Visibility m_visibility;
	protected Rigidbody m_rigidbody;
	protected bool m_startPositionSet;

	private Vector3 m_startPosition;
	private Renderer[] m_renderers;
	private Material[] m_solidMaterials;
	private bool m_isTransparent;

	#region Getters/Setters
	public Visibility visibility {
		get { return m_visibility; }
	}

	public bool broken { get; protected set; }

	/// <summary>
	/// Where the object stands when placed; setting it marks the start position as set.
	/// </summary>
	public Vector3 startPosition {
		get { return m_startPosition; }
		set {
			m_startPosition = value;
			m_startPositionSet = true;
		}
	}

	public bool isStartPositionSet {
		get { return m_startPositionSet; }
	}

	public bool isTransparent {
		get { return m_isTransparent; }
	}
	#endregion

	#region Mono Methods
	void Awake() {
		CacheReferences();
		OnAwake();
	}

	/// <summary>
	/// A subclass that declares its own Awake hides this one, so the references are also looked
	/// up here when Awake did not run.
	/// </summary>
	void Start() {
		if(m_visibility == null && m_rigidbody == null) {
			CacheReferences();
		}
		OnStart();
	}

	private void CacheReferences() {
		m_visibility = GetComponent<Visibility>();
		m_rigidbody = GetComponent<Rigidbody>();
	}
	#endregion

	#region Overridables
	protected virtual void OnAwake() {
	}

	protected virtual void OnStart() {
		if(!m_startPositionSet) {
			InitPosition();
		}
	}

	/// <summary>
	/// Without a start position given, the current position becomes the start position.
	/// </summary>
	public virtual void InitPosition() {
		if(!m_startPositionSet) {
			startPosition = transform.position;
		}
	}

	public virtual void OnHitEnter(PlayerInfo player) {
	}

	/// <summary>
	/// By default leaving the object hands the player's object on to OnHitExitAndDestroy.
	/// </summary>
	public virtual void OnHitExit(PlayerInfo player) {
		OnHitExitAndDestroy(player.m_trasform.gameObject);
	}

	/// <summary>
	/// Objects that go away once the player has passed through them override this.
	/// </summary>
	public virtual void OnHitExitAndDestroy(GameObject other) {
	}

	public virtual void Reset() {
		SetSolid();
	}
	#endregion

	#region Transparency
	public void SetTransparent() {
		if(m_isTransparent || CameraAnimation.Instance == null) {
			return;
		}
		if(m_renderers == null) {
			m_renderers = GetComponentsInChildren<Renderer>();
			m_solidMaterials = new Material[m_renderers.Length];
		}
		for(int i = 0; i < m_renderers.Length; i++) {
			m_solidMaterials[i] = m_renderers[i].material;
			m_renderers[i].material = CameraAnimation.Instance.transparencyMaterial;
		}
		m_isTransparent = true;
	}

	public void SetSolid() {
		if(!m_isTransparent) {
			return;
		}
		for(int i = 0; i < m_renderers.Length; i++) {
			if(m_renderers[i] != null) {
				m_renderers[i].material = m_solidMaterials[i];
			}
		}
		m_isTransparent = false;
	}
	#endregion
}
