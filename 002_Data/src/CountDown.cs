/*
 * Counts down from a start value in steps of m_reduceTime, on real time or on scaled game time,
 * updating an optional label. When less than one step remains it invokes onFinish. Counting starts
 * only when Initialize is called, and OnDisable stops the coroutine and drops the event
 * subscription. The static current points to this countdown only while its onFinish listeners run.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
	public static CountDown current;

	public Text m_count;

	public bool m_ShouldReceiveEvents;

	public bool m_realTime;

	public float m_reduceTime = 1f;

	public UnityEvent onFinish;

	protected float m_time;

	protected float m_totalTime;

	protected float m_startTime;

	public virtual void Initialize(float count)
	{
		m_time = (m_totalTime = count);
		if ((bool)m_count)
		{
			m_count.text = count.ToString();
		}
		if (m_ShouldReceiveEvents)
		{
			// With m_ShouldReceiveEvents set, each menu time-reduction event removes one step at
			// once through ReduceTime.
			EventServer.ReduceTimeInMenusEvent += ReduceTime;
		}
		if (m_realTime)
		{
			StartCoroutine("RealTimeCountDown");
		}
		else
		{
			StartCoroutine("GameTimeCountDown");
		}
	}

	protected virtual void OnDisable()
	{
		if (m_ShouldReceiveEvents)
		{
			EventServer.ReduceTimeInMenusEvent -= ReduceTime;
		}
		if (m_realTime)
		{
			StopCoroutine("RealTimeCountDown");
		}
		else
		{
			StopCoroutine("GameTimeCountDown");
		}
	}

	protected virtual void OnFinish()
	{
		// A finish raised while another countdown's listeners are running is skipped, not queued.
		if (current == null)
		{
			current = this;
			onFinish.Invoke();
			current = null;
		}
	}

	protected virtual void ChangeFillAmount(float amount)
	{
	}

	protected virtual void ChangeCountDown()
	{
		m_time -= m_reduceTime;
		if ((bool)m_count)
		{
			m_count.text = m_time.ToString();
		}
		// With a count of 3 and a step of 1 the values go 2, 1, 0, and the countdown stops at 0
		// because 0 is less than 1.
		if (m_time < m_reduceTime)
		{
			if (m_realTime)
			{
				StopCoroutine("RealTimeCountDown");
			}
			else
			{
				StopCoroutine("GameTimeCountDown");
			}
			OnFinish();
		}
	}

	private void ReduceTime()
	{
		ChangeCountDown();
		ChangeFillAmount(m_time / m_totalTime);
		// Moving m_startTime back by one step keeps the real-time fill, which is measured from
		// m_startTime, in line with the reduced time.
		m_startTime -= m_reduceTime;
	}

	protected virtual IEnumerator RealTimeCountDown()
	{
		m_startTime = Time.realtimeSinceStartup;
		// The loop ends through StopCoroutine in ChangeCountDown, long before m_time reaches -1.
		while (m_time > -1f)
		{
			float pauseTime = Time.realtimeSinceStartup + m_reduceTime;
			while (Time.realtimeSinceStartup < pauseTime)
			{
				yield return 0;
			}
			ChangeCountDown();
		}
	}

	protected virtual IEnumerator GameTimeCountDown()
	{
		while (m_time > -1f)
		{
			m_startTime = m_time;
			// In game time, m_startTime works as a per-step timer: it is reset to m_time and
			// reduced by deltaTime each frame until one step has passed, so pausing time scale
			// pauses the count.
			float pauseTime = m_startTime - m_reduceTime;
			while (m_startTime > pauseTime)
			{
				m_startTime -= Time.deltaTime;
				yield return 0;
			}
			ChangeCountDown();
		}
	}
}
