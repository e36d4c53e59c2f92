/*
 * Counts down whole seconds of real time from showTime, or from a looked-up default when showTime
 * is not positive, and invokes onFinish once the count drops below zero. Enabling the object
 * restarts the count, and disabling it stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class CountDownTimer : MonoBehaviour {

	public float showTime = 0.0f;
	protected float m_time;

	public static CountDownTimer current;
	public UnityEvent onFinish;


	void OnEnable() {
		// use the passed time, otherwise default to looked up time
		m_time = showTime > 0.0f ? showTime : Constants.GetInstance().TimerReStartGame;

		StartCoroutine("ContinueCountDown");
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}

	void CheckTime () {
		// Decrease time
		m_time --;
		// The finish comes one tick after zero: a 3-second timer ticks to 2, 1, 0 and -1, firing
		// on the fourth second.
		if(m_time < 0.0f) {
			// Stop the timer
			StopCoroutine("ContinueCountDown");			
			//Global message
			OnFinish();
		}
	}

	protected virtual void OnFinish() {
		// A finish raised while another timer's onFinish is running is ignored. Listeners can read
		// the firing timer through current.
		if (CountDownTimer.current == null) {
			CountDownTimer.current = this;
			onFinish.Invoke();
			CountDownTimer.current = null;
		}
	}


	/// <summary>
	/// realtimeSinceStartup ignores Time.timeScale, so the countdown keeps running while game time
	/// is scaled or paused.
	/// </summary>
	IEnumerator ContinueCountDown()
	{
		while(m_time > -1.0f) {		
			// Wait 1 second
			float pauseTime = Time.realtimeSinceStartup + 1.0f;
			while (Time.realtimeSinceStartup < pauseTime) yield return 0;

			CheckTime();
		}
	}
}
