/*
 * Base of the scripts that drive an animated object (the camera, the character and the animals).
 * It caches the object's Animator, forwards Awake and Start to OnAwake and OnStart, and follows
 * the game's time changes (pause and resume) through ChangeTime while enabled.
 */
using UnityEngine;

public abstract class AbstractAnimation : MonoBehaviour {

	private Animator m_animator;

	protected Animator animator {
		get {
			if(m_animator == null) {
				m_animator = GetComponent<Animator>();
			}
			return m_animator;
		}
	}

	void Awake() {
		OnAwake();
	}

	void Start() {
		OnStart();
	}

	protected virtual void OnAwake() {
		m_animator = GetComponent<Animator>();
	}

	protected virtual void OnStart() {
	}

	protected virtual void OnEnable() {
		EventServer.ChangeTimeEvent += ChangeTime;
	}

	protected virtual void OnDisable() {
		EventServer.ChangeTimeEvent -= ChangeTime;
	}

	/// <summary>
	/// Called with the new time scale when the game pauses (almost 0) or resumes (1).
	/// </summary>
	protected virtual void ChangeTime(float newTime) {
	}
}
