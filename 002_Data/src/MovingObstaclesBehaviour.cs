/*
 * A track object that starts moving when the player comes near: the animals to ride
 * (MovingPowerUp) and moving platforms. MapManager copies the segment's movement settings into
 * the m_* fields and calls InitPosition each time it places the object. Once the player is within
 * m_PlayerDistance (and, with m_awaitDoubleRamp, has taken off from a double ramp), Activate
 * starts the move: forward at m_speed, or, with m_matchPlayerArrival, from the arrival start
 * point (m_useStartPoint) to the object's place, timed to get there together with the player, and
 * then forward at m_speed. Each physics step the object follows the floor found under it;
 * HandleGroundChange tells the subclasses when it loses or finds the floor. m_bounciness makes it
 * hop that high while it runs on the floor.
 */
using UnityEngine;

public class MovingObstaclesBehaviour : HitableObject {

	#region Segment settings (set by MapManager)
	public float m_PlayerDistance;
	public float m_speed;
	public float m_bounciness;
	public bool m_matchPlayerArrival;
	public bool m_awaitDoubleRamp;
	public bool m_useStartPoint;
	public Vector3 m_arrivalStartPoint;
	#endregion

	// Looks ahead for obstacles to avoid (the animals that jump over them).
	public HeightAdjustmentTrigger m_heightAdjustmentTrigger;

	// How far below the object's origin the floor still counts as under it.
	public float m_groundDistance = 0.5f;

	// Hops per second while bouncing.
	public float m_bounceFrequency = 2.0f;

	protected bool m_continueFromCurrentPosition;
	protected bool m_moveDown;
	protected Vector3 m_targetVelocity;
	protected Transform m_target;
	protected Vector3 m_lastPosition;

	private Transform m_transform;
	private bool m_active;
	private bool m_rampStarted;
	private bool m_isGrounded;
	private float m_groundY;
	private float m_arrivalTime;
	private float m_movingTime;
	private int m_floorMask;

	protected Transform m_Transform {
		get {
			if(m_transform == null) {
				m_transform = transform;
			}
			return m_transform;
		}
	}

	#region HitableObject
	protected override void OnAwake() {
		base.OnAwake();
		m_floorMask = LayerMask.GetMask("Floor");
		m_isGrounded = true;
	}

	protected override void OnStart() {
		base.OnStart();
		FindTarget();
	}

	/// <summary>
	/// Placed again on the track: it waits for the player once more.
	/// </summary>
	public override void InitPosition() {
		base.InitPosition();
		StopMoving();
		if(m_awaitDoubleRamp) {
			EventServer.RampEvent += HandleRampEvent;
		}
	}

	public override void Reset() {
		base.Reset();
		StopMoving();
	}
	#endregion

	#region Moving
	void FixedUpdate() {
		OnFixedUpdate();
	}

	void OnDestroy() {
		EventServer.RampEvent -= HandleRampEvent;
	}

	protected virtual void OnFixedUpdate() {
		if(!m_active) {
			if(ShouldActivate()) {
				Activate();
			}
			return;
		}
		CheckGround();
		Move();
	}

	protected virtual void Activate() {
		m_active = true;
		m_movingTime = 0.0f;
		m_arrivalTime = 0.0f;

		Vector3 position = GetPosition();
		if(m_useStartPoint && !m_continueFromCurrentPosition) {
			position = m_arrivalStartPoint;
			SetPosition(position);
		}
		m_lastPosition = position;
		m_groundY = position.y;
		m_targetVelocity = Vector3.forward * m_speed;

		if(m_matchPlayerArrival) {
			float playerSpeed = GameLogic.GetInstance().playerInfo.speed;
			float timeToArrive = playerSpeed > 0.0f ? (startPosition.z - m_target.position.z) / playerSpeed : 0.0f;
			if(timeToArrive > 0.0f) {
				m_arrivalTime = timeToArrive;
				m_targetVelocity = (startPosition - position) / timeToArrive;
			}
		}
	}

	/// <summary>
	/// One physics step along m_targetVelocity from the last position, kept on the floor while
	/// grounded.
	/// </summary>
	protected virtual void Move() {
		float deltaTime = Time.deltaTime;
		m_movingTime += deltaTime;
		if(m_arrivalTime > 0.0f && m_movingTime >= m_arrivalTime) {
			m_arrivalTime = 0.0f;
			m_targetVelocity = Vector3.forward * m_speed;
		}

		Vector3 position = m_lastPosition + m_targetVelocity * deltaTime;
		if(m_isGrounded) {
			position.y = m_groundY;
		}
		m_lastPosition = position;

		if(m_isGrounded && m_bounciness > 0.0f) {
			position.y += m_bounciness * Mathf.Abs(Mathf.Sin(m_movingTime * m_bounceFrequency * Mathf.PI));
		}
		SetPosition(position);
	}

	/// <summary>
	/// The object lost the floor (it moves down from now on) or found it again.
	/// </summary>
	protected virtual void HandleGroundChange(bool isGrounded) {
		m_moveDown = !isGrounded;
		m_targetVelocity.y = 0.0f;
	}
	#endregion

	#region Private
	private bool ShouldActivate() {
		if(m_awaitDoubleRamp && !m_rampStarted) {
			return false;
		}
		if(!FindTarget()) {
			return false;
		}
		return GetPosition().z - m_target.position.z <= m_PlayerDistance;
	}

	private bool FindTarget() {
		if(m_target == null) {
			GameLogic gameLogic = GameLogic.GetInstance();
			if(gameLogic != null && gameLogic.player != null) {
				m_target = gameLogic.player.transform;
			}
		}
		return m_target != null;
	}

	private void CheckGround() {
		RaycastHit hit;
		Vector3 origin = m_lastPosition + Vector3.up * m_groundDistance;
		bool isGrounded = Physics.Raycast(origin, Vector3.down, out hit, m_groundDistance * 2.0f, m_floorMask);
		if(isGrounded) {
			m_groundY = hit.point.y;
		}
		if(isGrounded != m_isGrounded) {
			m_isGrounded = isGrounded;
			HandleGroundChange(isGrounded);
		}
	}

	private void HandleRampEvent(bool active) {
		if(active) {
			m_rampStarted = true;
		}
	}

	private void StopMoving() {
		EventServer.RampEvent -= HandleRampEvent;
		m_active = false;
		m_rampStarted = false;
		m_isGrounded = true;
		m_moveDown = false;
		m_targetVelocity = Vector3.zero;
		m_lastPosition = GetPosition();
		m_groundY = m_lastPosition.y;
	}

	private Vector3 GetPosition() {
		return m_rigidbody != null ? m_rigidbody.position : m_Transform.position;
	}

	private void SetPosition(Vector3 position) {
		if(m_rigidbody != null) {
			m_rigidbody.MovePosition(position);
		} else {
			m_Transform.position = position;
		}
	}
	#endregion
}
