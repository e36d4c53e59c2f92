using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CountDownVisual : MonoBehaviour
{
	public static CountDownVisual current;
    public Image		m_circle;			// Visual - Reference to an Image
	public Text			m_count;			// Visual - Refeerence to Text
    public UnityEvent	onFinish;			// Event that is dispatched when the countdown finish completely

    private float 		m_time;				// Time counter
    private float 		m_totalTime;		// Helper
    

	/**
		Starting the countdown with specified time from the outside
	*/
    public void Initialize(float count)
	{
		m_time = m_totalTime = count;

		if (m_count)
			m_count.text = count.ToString();
		m_circle.fillAmount = 1;
        
        EventServer.ReduceTimeInMenusEvent += ReduceTime;
        StartCoroutine("ContinueCountDown");
	}
    
    void OnDisable()
    {
        EventServer.ReduceTimeInMenusEvent -= ReduceTime; 
    }

	/**
		When the count down is ended
	*/
	void OnFinish()
	{
        if (current == null)
        {
            current = this;		// Return the instance of the object
            onFinish.Invoke();	// Call the event
            current = null;
        }
	}

	/**
		Filling the image aspect
	*/
	void ChangeFillAmount(float amount)
	{
		m_circle.fillAmount  = amount;
	}
    
    /**
        Changing countdown visual
    */
    void ChangeCountDown()
    {
        m_time -= 1;	
		if (m_count)
			m_count.text = m_time.ToString();

		// Denote the end of the countdown by calling OnFinish
		if (m_time < 1){
			StopCoroutine("ContinueCountDown");
			OnFinish();
		}
	}
    
    
    void ReduceTime()
    {
		// Change the visual text to new time
        ChangeCountDown();
        m_startTime -= 1;
    }

	float m_startTime = 0;

	/**
		Couning down from specified time to zero, using real time
		and visually, fill amount
	*/
	private System.Collections.IEnumerator ContinueCountDown ()
	{
		m_startTime = Time.realtimeSinceStartup;
			// The count down is done when the time is minus 1
			while (m_time > -1)
			{
				// We make Pause equal current time plus one which is basically the new time
				var		pauseTime = Time.realtimeSinceStartup + 1;
				
				// We keep updating the fill amount until it equals new time
				while (Time.realtimeSinceStartup < pauseTime)
				{
					var	  currentTime = Time.realtimeSinceStartup - m_startTime;
					ChangeFillAmount(1-(currentTime / m_totalTime));
					yield return 0;
				}
				// Change the text
				ChangeCountDown();
			}
	}
}
