/*
 * Solid obstacles that react when the runner touches them and can be knocked away. OnHitEnter
 * picks one outcome in priority order: global invincibility, an active shield, a wolf ride,
 * killing a live and vulnerable player, or removing the object when the player is invincible.
 * Break turns the kinematic body into a falling physics body, flings it up and sideways, and first
 * breaks anything stacked on it; Reset undoes all of that for reuse. OnAwake caches the trigger
 * collider and the Obstacle layer mask, and OnStart collects the child colliders; both must run
 * before Break or Reset.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(Rigidbody))]
public class HitableObstacles : HitableObject, IBreakable {

	protected Collider m_deathTrigger;
	protected int m_obstacleLayerMask;
	private Collider[] m_objectColliders;
	
	private Transform m_transform;

	public enum ObstacleType {
		GROUND,
		HOLE,
		BOULDER,
		BUFFALO
	};
	
	/// <summary>
	/// Caches the transform on first access so later reads skip the engine lookup.
	/// </summary>
	protected Transform m_Transform { get {
			if (m_transform == null) {
				m_transform = transform;
			}
			return m_transform;
		}
	}

	protected override void OnAwake() {
		base.OnAwake();
		m_deathTrigger = m_Transform.GetComponent<Collider>();
		m_obstacleLayerMask = 1 << LayerMask.NameToLayer("Obstacle");

	}

	protected override void OnStart () {
		base.OnStart ();
		m_objectColliders = m_Transform.GetComponentsInChildren<Collider> ();
	}
	
	
	protected virtual void DestroyShield(PlayerInfo player) {
		player.DestroyShield();
	}

	protected virtual void DestroyPowerUpAnimal(PlayerInfo player) {
		player.DestroyPowerUpAnimal();
	}
	
	protected virtual void KillPlayer(PlayerInfo player) {
		player.Die(ObstacleType.GROUND);

	}
	
	public override void OnHitEnter(PlayerInfo player) {
		if (GameLogic.GetInstance().alwaysInvincible) {
			player.DestroyObjectsNearPlayer();
		}
		else if(GameLogic.GetInstance().stateMachine.HasState(typeof(StateShieldPW))){
			DestroyShield(player);
		}
		else if(GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideWolfPW))){
			DestroyPowerUpAnimal(player);
			m_visibility.RemoveObject(true);
		}
		else if(!player.isDead && !player.isInvincible){
			KillPlayer(player);
		}
		else if(player.isInvincible && m_visibility != null){
			m_visibility.RemoveObject(true);
		}

	}
	
	public virtual void Break () {
		CheckForStackedObjects();
		
		m_deathTrigger.enabled = false;
		m_rigidbody.useGravity = true;
		m_rigidbody.isKinematic = false;

		SetColliders(false);
		// Pushes outward from the lane centre: at x = -2 the impulse is (-10, 15, 0). At exactly x
		// = 0 the side is random and the push is 45.
		float _forceSignX = 0;
		float _xcoord = m_rigidbody.position.x;
		if (_xcoord < 0) {
			_forceSignX = -10f;
		} else if (_xcoord > 0) {
			_forceSignX = 10f;
		} else {
			//vero medio
			_forceSignX = Mathf.Sign(UnityEngine.Random.Range(-1f, 1f)) * 45;
		}

		Vector3 _force = (Vector3.up * 15f + Vector3.right * _forceSignX);
		m_rigidbody.AddForce (_force , ForceMode.Impulse);
		m_rigidbody.AddTorque (Vector3.right * -25f, ForceMode.Impulse);
		broken = true;
		
		if (OnBreak != null) {
			OnBreak();
		}
	}

	/// <summary>
	/// Runs only for obstacles with exactly two colliders, and probes along the top of the second
	/// one's bounds. With center (0,1,10), extents y 1 and z 2, the ray starts at (0, 2.3, 7.5) and
	/// travels 3.5 units forward on the Obstacle layer. Each obstacle it hits breaks in turn, so
	/// stacks collapse in a chain; other hits that have a Visibility are exploded instead.
	/// </summary>
	protected virtual void CheckForStackedObjects() {
		if (m_objectColliders == null || m_objectColliders.Length != 2) {
			return;
		}

		Bounds _bounds = m_objectColliders [1].bounds;
		Vector3 _center = _bounds.center;
		Vector3 _forwardPoint = _center + ((_bounds.extents.y + 0.3f) * Vector3.up - (_bounds.extents.z + 0.5f) * Vector3.forward);
		float _distance = _bounds.size.z - 0.5f;

		RaycastHit[] _results = Physics.RaycastAll (_forwardPoint, Vector3.forward, _distance, m_obstacleLayerMask);
		foreach(RaycastHit _hit in _results){
			HitableObstacles _ho = null;
			_ho = _hit.transform.GetComponent<HitableObstacles>();
			if(_ho != null && _ho != this){
				_ho.Break();
			} else {
				Visibility _v = _hit.transform.GetComponent<Visibility>();
				if(_v != null && _v != this) {
					_v.RemoveWithExplodeEffect();
				}
			}
		}
	}
	
	public override void Reset () {
		base.Reset ();
		broken = false;
		m_deathTrigger.enabled = true;
		SetColliders (true);
		if (m_rigidbody != null) {
			m_rigidbody.isKinematic = true;
		}
		if (OnReset != null) {
			OnReset();
		}
	}
	
	private void SetColliders(bool enable) {
		if (m_objectColliders == null) {
			return;
		}
		for (int i =0; i < m_objectColliders.Length; i++) {
			if (m_objectColliders[i] != null) {
				m_objectColliders[i].enabled = enable;
			}
		}
	}

}
