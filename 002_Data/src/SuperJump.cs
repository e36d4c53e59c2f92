/*
 * Scripted super jump that moves the player object through timed phases. UpdateJump advances a
 * total clock and a per-phase clock, then places the player at GetNextPos. GetNextPos computes the
 * position for the current phase and steps m_state forward once the phase clock reaches its
 * length; ChangeState then resets that clock and picks the new length. The player stops moving
 * once m_state reaches COMPLETED, while GetProgress and IsCompleted measure the total clock
 * against m_totalTime.
 */
using UnityEngine;

public class SuperJump : Jump, IJump {

	protected SuperJumpState m_state;
	protected float m_totalTime;
	protected float m_actualLocalTime = 0;
	protected float m_totalLocalTime = 0;

	public Transform m_startLocalPosition;
	public Transform m_endLocalPosition;
	protected Vector3 m_upPosition;
	
	/// <summary>
	/// Times each SuperJumpState will last.
	/// </summary>
	public float m_jumpingTime = 1.3333334f; //80 Frames
	public float m_upTime = 2.5f; 
	public float m_fallingTime= 2.6666667f; 
	
	
	/// <summary>
	/// The camera orbit.
	/// </summary>
	protected GameObject m_player;
	public Quaternion m_startCameraRotation { get; set;}
	public float m_maxCameraAngle = 60;
	public float m_transaltionFactor = 0.5f;
	public float m_zoomFactor = 0.2f;

	public void SetPlayer(GameObject player) {m_player = player;}
	public void SetStartPosition(Vector3 pos) {}

	/// <summary>
	/// Measured along local z between the two marker transforms.
	/// </summary>
	public float GetDistanceSuperJump() { return m_endLocalPosition.localPosition.z - m_startLocalPosition.localPosition.z; }


	//Interface methods
	public Vector3 GetNextPos() {

		Vector3 nextPosition = Vector3.zero;
		SuperJumpState nextState;

		switch(m_state)
		{
			case SuperJumpState.JUMPING:
			{
				nextPosition.x = m_startPosition.x;
				// Rises along a quarter sine, fast at first and level at the top: halfway through
				// the phase, y is about 0.71 times m_height.
				nextPosition.y = Mathf.Sin(GetLocalProgress()*(Mathf.PI/2f)) * m_height;
				nextPosition.z = Mathf.Lerp(m_startPosition.z, m_upPosition.z, GetLocalProgress());

				break;
			}
			case SuperJumpState.UP:
			{
				nextPosition = m_upPosition;
				break;
			}
			case SuperJumpState.FALLING:
			{
				nextPosition.x = m_startPosition.x;
				nextPosition.y = Mathf.Lerp(m_upPosition.y, m_endPosition.y, GetLocalProgress());
				nextPosition.z = Mathf.Lerp(m_upPosition.z, m_endPosition.z, GetLocalProgress());

				break;
			}
			default:
				Debug.LogError("SuperJump.GetNextPos(). Incorrect State.");
			break;
		}

		// The enum is incremented in place, so JUMPING leads to UP and FALLING leads to COUNT (completed),
		// where no new phase length is set.
		if(GetLocalProgress() >= 1.0f) {
			nextState = ++m_state;
			if(nextState < SuperJumpState.COUNT) {
				ChangeState(m_state);
			}
		}

		return nextPosition; 
	}

	/// <summary>
	/// Updates the jump.
	/// It notices current jumping state and changes player position accordingly
	/// </summary>
	/// <param name="elapsedTime">The time passed from last update</param>
	public void UpdateJump(float elapsedTime) {

		if(m_state >= SuperJumpState.COUNT) {
			return;
		}

		m_actualTime += elapsedTime;
		m_actualLocalTime += elapsedTime;
		
		UpdatePlayerPosition();
	}

	/// <summary>
	/// Float division: a zero phase length gives Infinity or NaN instead of throwing.
	/// </summary>
	protected float GetLocalProgress() { return m_actualLocalTime / m_totalLocalTime; }
	protected void ChangeState(SuperJumpState state) {
		// Switches on m_state, which the caller has already advanced. Entering UP moves straight
		// on to FALLING with the falling length.
		switch(m_state) {
			case SuperJumpState.JUMPING:
				m_totalLocalTime = m_jumpingTime;
				break;
			case SuperJumpState.UP:
				m_totalLocalTime = m_upTime;
				m_state = SuperJumpState.FALLING;
				m_totalLocalTime = m_fallingTime;
				break;
			case SuperJumpState.FALLING:
				m_totalLocalTime = m_fallingTime;
				break;
			default:
				Debug.LogError("SuperJump.ChangeState(). Incorrect State.");
				break;
		}
		
		m_actualLocalTime = 0;
		
	}

	/// <summary>
	/// Gets the progress.
	/// Is used by the follow camera in order to translate the camera during the jump.
	/// </summary>
	/// <returns>The normalized progress.</returns>
	public float GetProgress() { return  m_actualTime / m_totalTime; }
	
	/// <summary>
	/// Determines if the jump has been completed.
	/// </summary>
	/// <returns>True if jump is completed.</returns>
	public bool IsCompleted() { return m_actualTime > m_totalTime;}
	
	/// <summary>
	/// Gets the state of the jump.
	/// </summary>
	/// <returns>The state of the jump.</returns>
	public SuperJumpState GetSuperJumpState() { return m_state;} 

	protected void UpdatePlayerPosition() {
		if(!m_player) {
			return;
		}

		Vector3 position = GetNextPos();
		// The horizontal position stays under the player's own control; only y and z follow the
		// jump.
		position.x = m_player.transform.position.x;
		m_player.transform.position = position;
	}

	protected void UpdateCamera() {

		if(!m_player) {
			return;
		}
		
		Camera _playerCamera = m_player.GetComponentInChildren<Camera>();
		
		if(!_playerCamera) {
			return;
		}
		
		// Gets the Camera parent.
		Transform cameraParent = _playerCamera.transform.parent;
		
		switch(m_state) {
		case SuperJumpState.JUMPING:
			break;
		case SuperJumpState.UP:

			Vector3 axis = new Vector3(0,1,0);
			// Over the UP phase the camera parent makes one full turn about world Y, for example
			// 90 degrees at a quarter of the phase.
			Quaternion angleAxis = Quaternion.AngleAxis (GetLocalProgress() * 360, axis);

			cameraParent.rotation = angleAxis;
			break;
		case SuperJumpState.FALLING:
			break;
		default:
			Debug.LogError("SuperJump.UpdateCamera(). Incorrect State.");
			break;
		}
	}
}
