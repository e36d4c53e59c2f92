/*
 * Base data for scripted jumps: the start, current and end positions, the elapsed time, and the
 * jump height that subclasses such as SuperJump drive.
 */
using UnityEngine;

public class Jump : MonoBehaviour {

	protected Vector3 m_startPosition = Vector3.zero;
	protected Vector3 m_actualPosition = Vector3.zero;
	protected Vector3 m_endPosition = Vector3.zero;
	protected float m_actualTime = 0;

	public float m_height;

	/// <summary>
	/// Each assignment creates a new child GameObject at the given world position.
	/// </summary>
	public Vector3 EndPosition { get { return m_endPosition; } set {
			GameObject positionObject = new GameObject("EndPosition");
			Transform transformPosition = positionObject.transform;
			transformPosition.position = value;
			transformPosition.parent = this.transform;
			m_endPosition = value;
		} }
}
