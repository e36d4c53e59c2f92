/*
 * Camera follow rig that, in LateUpdate, places the camera at the target's position plus an offset
 * and turns it toward a chosen point on the character. By default each offset axis and the
 * rotation ease toward their goals by a rate times the frame time. For a property under override,
 * a DOTween sequence instead drives a 0-to-1 value that blends from a snapshot, taken when the
 * override starts, to the goal. TweenLerpValue starts such a sequence, SetLerpProperties takes the
 * snapshot and raises the flag, and SetLerpOverride or StopLerpOverride set or clear flags
 * directly. Start must run before following, since it fills the focus point table and reads the
 * jump height and camera container.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class SmoothFollowCamera : MonoBehaviour
{
	/// <summary>
	/// Margin above one jump height under which the target still counts as ground level in
	/// GetTargetHeightLevel.
	/// </summary>
	private const float EXTRA_JUMP_HEIGHT = 0.25f;

	public enum PropertyType
	{
		ANGLE 		= 0,
		DISTANCE 	= 1,
		DISTANCE_X 	= 2,
		DISTANCE_Z 	= 3,
		HEIGHT 		= 4,
		LOOK_AT 	= 5,
	}

	public enum FocusPoint
	{
		TOP,
		MIDDLE,
		BOTTOM,
		FORWARD,
		HIGHTOP
	}

	public float xzDistance = 1.5f;
	public float yHeight = 1.0f;
	/// <summary>
	/// Degrees. With the default -90 and xzDistance 1.5, FollowTargetUpdate gives an x offset of
	/// about 0 and a z offset of -1.5.
	/// </summary>
	public float angleFromTarget = -90.0f;

	public float distanceLerpRate = 1.0f;
	public float angleLerpRate;
	public float heightLerpRate = 1.0f;
	public float lookLerpRate = 1.0f;
	
	public float maxHeight;				 // World height that camera should not go over
	/// <summary>
	/// When set, the height goal follows the target's rounded jump level instead of its exact
	/// height.
	/// </summary>
	[HideInInspector] public bool snapToHeightLevel;

	Transform m_target;
	public Transform Target { get{ return m_target; } set{ m_target = value; } }
	public float tweenDistanceLerp {get; set;}
	public float tweenDistanceXLerp {get; set;}
	public float tweenDistanceZLerp {get; set;}
	public float tweenHeightLerp {get; set;}
	public float tweenLookLerp {get; set;}
	public bool followTarget
	{
		get{ return m_followTarget; }
		set{ m_followTarget = value; }
	}

	public bool lookAtTarget
	{
		get{ return m_lookAtTarget; }
		set{ m_lookAtTarget = value; }
	}

	// Override Lerp
	private bool m_followTarget;
	private bool m_lookAtTarget;
	private bool m_overrideDistanceLerp;
	private bool m_overrideDistanceXLerp;
	private bool m_overrideDistanceZLerp;
	private float m_distanceLerpValue;
	private float m_distanceLerpXValue;
	private float m_distanceLerpZValue;

	// Height
	private bool m_tweeningHeightLerp;
	private float m_heightLerpValue;

	// Look Target
	private bool m_overrideLookLerp;
	private float m_lookLerpValue;

	private float m_angleRadians;

	/// <summary>
	/// Current camera offset from the target; it is rebuilt each follow update and copied into the
	/// start snapshot when an override begins.
	/// </summary>
	private Vector3 m_displacementVector;

	// Start Values
	private Vector3 m_startDisplacementVector;   
	private Quaternion m_startRotation;

	private Dictionary<FocusPoint, Transform> m_focusTargets;
	private Transform m_focusTarget;
	private Quaternion m_rotation;

	public float cameraLerp
	{
		get;
		set;
	}

	private float m_playerJumpHeight;

	private Transform m_cameraContainerTransform;

	public float tweenAngleLerp;

	private Transform m_transform;

	private Transform m_Transform
	{
		get
		{
			if( m_transform == null )
			{
				m_transform = transform;
			}

			return m_transform;
		}
	}
	
	// Use this for initialization
	public void Start()
	{
		m_target = GameLogic.GetInstance().player.transform;
		// Following and looking stay off until RegularCamera or the properties turn them on.
		m_followTarget = false;
		m_lookAtTarget = false;
		m_displacementVector = Vector3.zero;

		m_playerJumpHeight = GameLogic.GetInstance().gameObject.GetComponent<MovementParameters>().JumpHeight;
		m_cameraContainerTransform = CameraAnimation.Instance.cameraContainer.transform;

		CharacterScript charScript = m_target.gameObject.GetComponent<CharacterScript>();

		m_focusTargets = new Dictionary<FocusPoint, Transform>();
		m_focusTargets.Add( FocusPoint.TOP, charScript.topFocusPoint );
		m_focusTargets.Add( FocusPoint.HIGHTOP, charScript.highTopFocusPoint );
		m_focusTargets.Add( FocusPoint.MIDDLE, charScript.midFocusPoint );
		m_focusTargets.Add( FocusPoint.BOTTOM, charScript.bottomFocusPoint );
		m_focusTargets.Add( FocusPoint.FORWARD, charScript.forwardFocusPoint );

		// The camera aims at the bottom focus point until SetLookTarget picks another.
		m_focusTarget = m_focusTargets[FocusPoint.BOTTOM];
	}
	
	void LateUpdate()
	{
		if( Target && m_followTarget )
		{
			FollowTargetUpdate();
		}

		if( Target && m_lookAtTarget )
		{
			LookAtTargetUpdate();
		}
	}

	public void FollowTargetUpdate()
	{
		m_angleRadians = angleFromTarget * Mathf.PI/180;

		float xzDisplacement = Mathf.Cos( m_angleRadians ) * xzDistance;    
		float yzDisplacement = Mathf.Sin( m_angleRadians ) * xzDistance;

		Vector3 cameraPosition = m_Transform.position;
		Vector3 targetPosition = Target.position;
		float distanceX = cameraPosition.x - targetPosition.x;
		float distanceZ = cameraPosition.z - targetPosition.z;

		// Overrides are checked in this order, so a whole-distance override wins over the
		// single-axis ones. Axes not under override keep the rate-based approach from the current
		// offset.
		if( m_overrideDistanceLerp )
		{
			m_displacementVector.x = Mathf.Lerp( m_startDisplacementVector.x, xzDisplacement, tweenDistanceLerp );
			m_displacementVector.z = Mathf.Lerp( m_startDisplacementVector.z, yzDisplacement, tweenDistanceLerp );
		}
		else if( m_overrideDistanceXLerp )
		{
			m_displacementVector.x = Mathf.Lerp( m_startDisplacementVector.x, xzDisplacement, tweenDistanceXLerp );
			m_displacementVector.z = Mathf.Lerp( distanceZ, yzDisplacement, Time.deltaTime * distanceLerpRate );
		}
		else if( m_overrideDistanceZLerp )
		{
			m_displacementVector.x = Mathf.Lerp( distanceX, xzDisplacement, Time.deltaTime * distanceLerpRate );
			m_displacementVector.z = Mathf.Lerp( m_startDisplacementVector.z, yzDisplacement, tweenDistanceZLerp );
		}
		else
		{
			m_displacementVector.x = Mathf.Lerp( distanceX, xzDisplacement, Time.deltaTime * distanceLerpRate );
			m_displacementVector.z = Mathf.Lerp( distanceZ, yzDisplacement, Time.deltaTime * distanceLerpRate );
		}

		if( !m_tweeningHeightLerp )
		{
			// A maxHeight of 0 means no ceiling. Otherwise, with maxHeight 10: below 9 the normal
			// goal applies, from 9 up to 10 the offset eases toward the ceiling, and at 10 or
			// above the camera is pinned there.
			if( maxHeight == 0 || ( cameraPosition.y < maxHeight - (maxHeight * 0.1f) ) )
			{
				float distanceY = cameraPosition.y - targetPosition.y;
				if( snapToHeightLevel )
				{
					float yLevel = GetTargetHeightLevel();
					// Subtracting the target height makes the camera's world height head for
					// yHeight above the snapped level, not above the target itself.
					float desiredYHeight = yHeight + yLevel - targetPosition.y;
					m_displacementVector.y = Mathf.Lerp( distanceY, desiredYHeight, Time.deltaTime * heightLerpRate );
				}
				else
				{
					m_displacementVector.y = Mathf.Lerp( distanceY, yHeight, Time.deltaTime * heightLerpRate );
				}
			}
			else if( cameraPosition.y < maxHeight )
			{
				float distanceY = cameraPosition.y - targetPosition.y;	
				float maxDisplacement = maxHeight - targetPosition.y;
				m_displacementVector.y = Mathf.Lerp( distanceY, maxDisplacement, Time.deltaTime * heightLerpRate );
			}
			else
			{
				m_displacementVector.y = ( maxHeight - targetPosition.y );
			}
		}
		else
		{
			// The height tween ignores maxHeight and snapping and blends from the snapshot
			// straight to yHeight.
			m_displacementVector.y = Mathf.Lerp( m_startDisplacementVector.y, yHeight, tweenHeightLerp );
		}

		m_Transform.position = targetPosition + m_displacementVector;
	}

	/// <summary>
	/// Rounds the target height to a whole number of jump heights. With a jump height of 2, y 2.1
	/// is within 2.25 and gives 0, while y 4.5 becomes 2.25, rounds to 2 and gives 4.
	/// </summary>
	private float GetTargetHeightLevel()
	{
		Vector3 targetPosition = Target.position;

		if( targetPosition.y <= ( m_playerJumpHeight + EXTRA_JUMP_HEIGHT ) )
		{
			return 0;
		}
		else
		{
			int jumpLevel = Mathf.RoundToInt( targetPosition.y / m_playerJumpHeight );
			return ( m_playerJumpHeight * jumpLevel );
		}
	}

	public void LookAtTargetUpdate()
	{
		if( !m_overrideLookLerp )
		{
			// The slerp starts from the camera container's rotation, not this transform's, so each
			// frame's result depends on that container.
			m_Transform.rotation = Quaternion.Slerp( m_cameraContainerTransform.rotation,
													 GetRotation(),
													 Time.deltaTime * lookLerpRate );
		}
		else
		{
			m_Transform.rotation = Quaternion.Slerp( m_startRotation,
													 GetRotation(),
													 tweenLookLerp );
		}
	}

	/// <summary>
	/// Looks from the camera toward the focus point, or returns the fixed rotation set by
	/// SetLookTarget(Vector3) when no focus point is chosen.
	/// </summary>
	private Quaternion GetRotation()
	{
		if( m_focusTarget != null )
		{
			Vector3 posDiff = ( m_focusTarget.position - m_Transform.position );
			Quaternion targetRotation = Quaternion.LookRotation( posDiff );

			return targetRotation;
		}
		else
		{
			return m_rotation;
		}
	}

	public void StopLerpOverride( PropertyType propType )
	{
		SetLerpOverride( propType, false );
	}

	/// <summary>
	/// Sets the flag and tween value directly and takes no snapshot, so the blend starts from
	/// whatever start values were last stored. ANGLE has no override flag and only logs an error.
	/// </summary>
	public void SetLerpOverride( PropertyType propType, bool isOverride, float lerpValue = 0.0f )
	{
		switch( propType )
		{
			case PropertyType.DISTANCE:
				m_overrideDistanceLerp = isOverride;
				tweenDistanceLerp = lerpValue;
			break;
			
			case PropertyType.DISTANCE_X:
				m_overrideDistanceXLerp = isOverride;
				tweenDistanceXLerp = lerpValue;
			break;
			
			case PropertyType.DISTANCE_Z:
				m_overrideDistanceZLerp = isOverride;
				tweenDistanceZLerp = lerpValue;
			break;

			case PropertyType.HEIGHT:
				m_tweeningHeightLerp = isOverride;
				tweenHeightLerp = lerpValue;
			break;
			
			case PropertyType.LOOK_AT:
				m_overrideLookLerp = isOverride;
				tweenLookLerp = lerpValue;
			break;

			default:
				Debug.LogError( propType + " not overrideable!" );
			break;
		}
	}

	/// <summary>
	/// Zeroes the property's tween value, sets its flag and snapshots the current offset axis or
	/// container rotation as the blend's start. For ANGLE only the value is reset.
	/// </summary>
	private void SetLerpProperties( PropertyType propType, bool boolValue )
	{
		switch( propType )
		{
			case PropertyType.ANGLE:
				tweenAngleLerp = 0.0f;
			break;
			
			case PropertyType.DISTANCE:
				tweenDistanceLerp = 0.0f;
				m_overrideDistanceLerp = boolValue;
				m_startDisplacementVector.x = m_displacementVector.x;
				m_startDisplacementVector.z = m_displacementVector.z;
			break;
			
			case PropertyType.DISTANCE_X:
				tweenDistanceXLerp = 0.0f;
				m_overrideDistanceXLerp = boolValue;
				m_startDisplacementVector.x = m_displacementVector.x;
			break;
			
			case PropertyType.DISTANCE_Z:
				tweenDistanceZLerp = 0.0f;
				m_overrideDistanceZLerp = boolValue;
				m_startDisplacementVector.z = m_displacementVector.z;
			break;

			case PropertyType.HEIGHT:
				tweenHeightLerp = 0.0f;
				m_tweeningHeightLerp = boolValue;
				m_startDisplacementVector.y = m_displacementVector.y;
			break;

			case PropertyType.LOOK_AT:
				tweenLookLerp = 0.0f;
				m_overrideLookLerp = boolValue;
				m_startRotation = m_cameraContainerTransform.rotation;
			break;
		}
	}

	/// <summary>
	/// The id is unique per camera instance and property, so a new tween replaces only that
	/// property's earlier sequence.
	/// </summary>
	private string GetTweenId( PropertyType propType )
	{
		return "SmoothFollowCamera_" + GetInstanceID() + "_" + propType;
	}

	public void TweenLerpValue( float duration, float delay, PropertyType propType, Ease ease = Ease.OutQuad, bool stopLerpOverride = false )
	{
		Tween vector3Tween = null;
		string tweenId = GetTweenId( propType );

		switch( propType )
		{
			case PropertyType.ANGLE:
				// Any running sequence for this property on this camera is killed first; the
				// snapshot below then restarts the blend from the current pose.
				if( DOTween.IsTweening( tweenId ) )
				{
					DOTween.Kill( tweenId );
				}
				vector3Tween = DOTween.To( () => tweenAngleLerp, x => tweenAngleLerp = x, 1.0f, duration ).SetEase( ease );
			break;
			
			case PropertyType.DISTANCE:
				if( DOTween.IsTweening( tweenId ) )
				{
					DOTween.Kill( tweenId );
				}
				vector3Tween = DOTween.To( () => tweenDistanceLerp, x => tweenDistanceLerp = x, 1.0f, duration ).SetEase( ease );
			break;
			
			case PropertyType.DISTANCE_X:
				if( DOTween.IsTweening( tweenId ) )
				{
					DOTween.Kill( tweenId );
				}
				vector3Tween = DOTween.To( () => tweenDistanceXLerp, x => tweenDistanceXLerp = x, 1.0f, duration ).SetEase( ease );
			break;
			
			case PropertyType.DISTANCE_Z:
				if( DOTween.IsTweening( tweenId ) )
				{
					DOTween.Kill( tweenId );
				}
				vector3Tween = DOTween.To( () => tweenDistanceZLerp, x => tweenDistanceZLerp = x, 1.0f, duration ).SetEase( ease );
			break;

			case PropertyType.HEIGHT:
				if( DOTween.IsTweening( tweenId ) )
				{
					DOTween.Kill( tweenId );
				}
				vector3Tween = DOTween.To( () => tweenHeightLerp, x => tweenHeightLerp = x, 1.0f, duration ).SetEase( ease );
			break;

			case PropertyType.LOOK_AT:
				if( DOTween.IsTweening( tweenId ) )
				{
					DOTween.Kill( tweenId );
				}
				vector3Tween = DOTween.To( () => tweenLookLerp, x => tweenLookLerp = x, 1.0f, duration ).SetEase( ease );
			break;
		}

		// The sequence carries the id, so later IsTweening and Kill calls find it.
		Sequence cameraSequence = DOTween.Sequence();
		cameraSequence.SetId( tweenId );

		// With a delay, the snapshot and flag are taken when the delay ends, so the blend starts
		// from where the camera is at that moment rather than when the call was made.
		if( delay > 0.0f )
		{
			cameraSequence.AppendInterval( delay );
			cameraSequence.AppendCallback( delegate
			{
				SetLerpProperties( propType, true );
			} );
		}
		else
		{
			SetLerpProperties( propType, true );
		}

		cameraSequence.Append( vector3Tween );

		// Clearing the override at the end hands the property back to rate-based easing, which
		// continues from the pose that was reached.
		if( stopLerpOverride == true )
		{
			cameraSequence.AppendCallback( delegate
			{
				SetLerpOverride( propType, false );
			} );
		}

		cameraSequence.Play();
	}

	public void SetLookTarget( Vector3 rotationAngles )
	{
		// Dropping the focus point makes GetRotation return this fixed rotation.
		m_focusTarget = null;
		m_rotation = Quaternion.Euler( rotationAngles );
	}

	public void SetLookTarget( FocusPoint focusPoint )
	{
		// Relies on Start having filled the table.
		m_focusTarget = m_focusTargets[focusPoint];
	}

	public void AddAsChildOfTarget()
	{
		// While parented to the target the camera moves with it, so position following is switched
		// off; the look update still runs if it is enabled.
		m_Transform.parent = Target;
		followTarget = false;
	}

	public void RegularCamera()
	{
		// Moves the camera back beside the target and resumes both following and looking.
		m_Transform.parent = Target.parent;
		followTarget = true;
		lookAtTarget = true;
	}
}
