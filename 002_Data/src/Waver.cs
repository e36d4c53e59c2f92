/*
 * Sways the first child of this object with sine and cosine waves on its local rotation and
 * position, optionally eased in after WarmUp. Time is kept locally and reset by WarmUp and by UI
 * background changes, which restart the waves at their zero phase.
 */
using UnityEngine;
using DG.Tweening;

public class Waver : MonoBehaviour 
{
	public bool wavePosition;
	public bool waveRotation;
	public float xPositionRange;
	public float xPositionSpeed;
	public float yRotationRange = 2.0f;
	public float yRotationSpeed = 0.7f;
	public float zRotationRange = 0.5f;
	public float zRotationSpeed = 1.5f;
	public float yPositionRange = 1.0f; 
	public float yPositionSpeed = 0.5f;

	private float m_time;
	private Transform m_cameraTfm;
	private Vector3 m_initialPosition;

	private float m_warmupTime;

	void Awake()
	{
		// Subscribed in Awake and removed in OnDestroy so the static event keeps no handler of a
		// destroyed object.
		EventServer.UIBackgroundChangeEvent += HandleBackgroundChange;
	}

	void Start()
	{
		m_cameraTfm = transform.GetChild( 0 );
	}
	
	void Update() 
	{
		m_time += Time.deltaTime;

		float warmupValue = 0.0f;

		// warmupValue is the share of the warm-up that has passed: with a 2 s warm-up it is 0.25
		// at 0.5 s. Once it reaches 1 the warm-up is cleared and the wave applies directly from
		// this frame on.
		if( m_warmupTime > 0.0f )
		{
			warmupValue = ( m_time / m_warmupTime );
			m_warmupTime = ( warmupValue >= 1.0f )? 0.0f : m_warmupTime;
		}

		if( waveRotation )
		{
			Vector3 newLocalRotation = Vector3.zero;

			newLocalRotation += Vector3.forward * Mathf.Sin( m_time * zRotationSpeed ) * zRotationRange;
			newLocalRotation += Vector3.up * Mathf.Sin( m_time * yRotationSpeed ) * yRotationRange;

			if( m_warmupTime > 0.0f )
			{
				// During warm-up the child blends from its current pose toward the wave by that
				// share each frame.
				m_cameraTfm.localRotation = Quaternion.Slerp( m_cameraTfm.localRotation, Quaternion.Euler( newLocalRotation ), warmupValue );
			}
			else
			{
				m_cameraTfm.localRotation = Quaternion.Euler( newLocalRotation );
			}
		}

		if( wavePosition )
		{
			// Position uses cosine on y, so at time 0 the child sits at yPositionRange while
			// rotation starts at zero.
			Vector3 newLocalPosition = Vector3.up * Mathf.Cos( m_time * yPositionSpeed ) * yPositionRange;
			newLocalPosition += Vector3.right * Mathf.Sin( m_time * xPositionSpeed ) * xPositionRange;
			
			if( m_warmupTime > 0.0f )
			{
				m_cameraTfm.localPosition = Vector3.Lerp( m_cameraTfm.localPosition, newLocalPosition, warmupValue );
			}
			else
			{
				m_cameraTfm.localPosition = newLocalPosition;
			}
		}
	}

	public void WarmUp( float warmupTime )
	{
		m_time = 0.0f;
		m_warmupTime = warmupTime;
	}

	public void ReCenter()
	{
		m_cameraTfm.DOLocalMove( Vector3.zero, 0.5f ).SetEase( Ease.OutQuad );
		m_cameraTfm.DOLocalRotateQuaternion( Quaternion.identity, 0.5f ).SetEase( Ease.OutQuad );
	}

	void HandleBackgroundChange( UIBackgroundType bgType )
	{
		// Without a child there is nothing to sway, so the phase is left as it is.
		if( transform.childCount == 0 )
		{
			return;
		}

		m_time = 0.0f;
	}

	void OnDestroy()
	{
		EventServer.UIBackgroundChangeEvent -= HandleBackgroundChange;
	}
}
