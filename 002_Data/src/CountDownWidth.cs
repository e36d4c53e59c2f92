using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CountDownWidth : CountDown
{
	const float TOTAL_SIZE = 108f;

	public RectTransform		m_circle;			// Visual - Reference to an Image

	
	/**
		Starting the countdown with specified time from the outside
	*/
	public override void Initialize(float count)
	{
		var newSize = m_circle.sizeDelta;
		newSize.x = TOTAL_SIZE;
		m_circle.sizeDelta = newSize;

		base.Initialize(count);
	}

	/**
		Filling the image aspect
	*/
	protected override void ChangeFillAmount(float amount)
	{
		var newSize = m_circle.sizeDelta;
		newSize.x = TOTAL_SIZE * amount;
		m_circle.sizeDelta = newSize;
	}

	
	/**
		Couning down from specified time to zero, using Time.timeScale
		and visually, fill amount
	*/
	protected override System.Collections.IEnumerator GameTimeCountDown ()
	{
		// The count down is done when the time is minus 1
		while (m_time > -1)
		{
			m_startTime = m_time;
			// We make Pause equal current time minus the reduce time which is basically the new time
			var		pauseTime = m_startTime - m_reduceTime;
			
			// We keep updating the fill amount until it equals new time
			while (m_startTime > pauseTime)
			{
				m_startTime -= Time.deltaTime;
				ChangeFillAmount(m_startTime / m_totalTime);
				yield return 0;
			}
			// Change the text
			ChangeCountDown();
		}
	}
}
