/*
 * Makes a light shaft flicker by tweening its y scale to random values in a chain: each finished
 * tween starts the next one while the object is active in the hierarchy. OnEnable tilts the shaft
 * to -10 degrees on x and resets its scale to 1. autoStart begins the chain in Start.
 */
using UnityEngine;
using DG.Tweening;

public class LightShaft : MonoBehaviour
{
	public bool autoStart = true;
	public float minScale = 1.0f;
	public float maxScale = 3.0f;
	public float minTweenTime = 0.5f;
	public float maxTweenTime = 1.0f;
	
	//internal properties
	public float scaleFactor { get; set; }
	
	private Color materialColor;
	private Transform m_transform;
	private Transform m_Transform
	{
		get 
		{
			if (m_transform == null)
			{
				m_transform = transform;
			}
			return m_transform;
		}
	}
	
	void OnEnable()
	{
		Vector3 currentLocalEulerAngles = m_Transform.localRotation.eulerAngles;
		currentLocalEulerAngles.x = -10.0f;
		m_Transform.localRotation = Quaternion.Euler(currentLocalEulerAngles);
		scaleFactor = 1.0f;
		OnTweenUpdate();
	}
	
	void Start()
	{
		if(autoStart)
		{
			OnTweenComplete();
		}
	}	
	
	public void StartAnimation()
	{
		TweenShaft();
	}

	void TweenShaft()
	{
		float sec = Random.Range(minTweenTime, maxTweenTime);
		float newScale = Random.Range(minScale, maxScale);
		
		// Each step picks a target in minScale..maxScale and a duration in
		// minTweenTime..maxTweenTime; e.g. a scale of 2.4 over 0.7 seconds.
		DOTween.To(() => scaleFactor, x=> scaleFactor = x, newScale, sec).SetEase(Ease.InOutSine)
			.OnUpdate(new DG.Tweening.TweenCallback(OnTweenUpdate)).OnComplete(new DG.Tweening.TweenCallback(OnTweenComplete));
	}

	void OnTweenUpdate ()
	{
		// Only the y scale changes; x and z keep their current values.
		Vector3 localScale = m_Transform.localScale;
		localScale.y = scaleFactor;
		m_Transform.localScale = localScale;
	}
	
	void OnTweenComplete()
	{
		// The chain stops once the object is inactive. Re-enabling the object does not restart it,
		// because Start runs only once; StartAnimation must be called.
		if (this.gameObject != null && this.gameObject.activeInHierarchy)
			TweenShaft();
	}
}
