/*
 * Countdown that also drains a radial image. The fill starts at 1 and, on every frame, is set from
 * elapsed time over total time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CountDownFilled : CountDown
{
	public Image m_circle;

	public override void Initialize(float count)
	{
		m_circle.fillAmount = 1f;
		base.Initialize(count);
	}

	protected override void ChangeFillAmount(float amount)
	{
		m_circle.fillAmount = amount;
	}

	protected override IEnumerator RealTimeCountDown()
	{
		m_startTime = Time.realtimeSinceStartup;
		while (m_time > -1f)
		{
			float pauseTime = Time.realtimeSinceStartup + m_reduceTime;
			while (Time.realtimeSinceStartup < pauseTime)
			{
				// Real-time elapsed time is measured from the moment counting started.
				ChangeFillAmount(1f - (Time.realtimeSinceStartup - m_startTime) / m_totalTime);
				yield return 0;
			}
			ChangeCountDown();
		}
	}

	protected override IEnumerator GameTimeCountDown()
	{
		while (m_time > -1f)
		{
			m_startTime = m_time;
			float pauseTime = m_startTime - m_reduceTime;
			while (m_startTime > pauseTime)
			{
				m_startTime -= Time.deltaTime;
				// With a total of 10 and m_startTime at 7.5, the fill is 1 - 2.5 / 10 = 0.75.
				ChangeFillAmount(1f - (m_totalTime - m_startTime) / m_totalTime);
				yield return 0;
			}
			ChangeCountDown();
		}
	}
}
