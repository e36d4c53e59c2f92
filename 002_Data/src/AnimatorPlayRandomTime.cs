/*
 * Starts the animator state at a random normalized time between 0 and 1 each time the object is
 * enabled, so copies play out of step.
 */
using UnityEngine;

public class AnimatorPlayRandomTime : MonoBehaviour {
	public string stateName;
	public int animatorLayer = 0;

	private Animator m_animator;

	void Awake () {
		m_animator = gameObject.GetComponent<Animator>();
	}

	void OnEnable () {
		PlayAtRandomTime();
	}

	protected virtual void PlayAtRandomTime () {
		m_animator.Play(stateName, animatorLayer, Random.Range(0.0f, 1.0f));
	}
}
