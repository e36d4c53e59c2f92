/*
 * Positions and animates the game camera in response to game events raised through EventServer.
 * The object holding this component also carries a SmoothFollowCamera, while cameraContainer holds
 * the Waver and CameraShake and has the Camera as its first child. Handlers work in two ways.
 * Scripted shots call AddAsChildOfTarget, turn following off and move this object along LeanTween
 * paths from LTAnimations. Gameplay changes set target values such as yHeight, xzDistance or a
 * look target, then call TweenLerpValue to blend towards them. Most subscriptions live in
 * OnEnable/OnDisable, but the UI background one lives in OnAwake/OnDestroy so it still fires while
 * the component is disabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using DG.Tweening;

public class CameraAnimation : AbstractAnimation
{

	/// <summary>
	/// Parent of the rendering camera. OnAwake reads the Camera from its first child and the Waver
	/// and CameraShake from the container itself, so that hierarchy must exist before Awake runs.
	/// </summary>
	public GameObject cameraContainer;
	/// <summary>
	/// Holds the CameraFlash component that Flash triggers; the component is looked up again on
	/// every call.
	/// </summary>
	public GameObject m_cameraFlash;
	private Camera m_camera;
	private SmoothFollowCamera m_followCamera;
	/// <summary>
	/// True while the camera uses its tunnel framing. ResetCameraPosition, DoubleSegment,
	/// HighDoubleSegment and ChangeCameraManually set it; Buffalo reads it, and DeathSequence reads
	/// it through IsInsideTunnel.
	/// </summary>
	private bool m_enterTunnel;
	private float m_enterTunnelPosition;
	private CameraShake m_cameraShake;
	private Waver m_cameraWaver;
	/// <summary>
	/// Last animal reported by the mount event. The dismount handler sets it to AnimalSpirit.COUNT,
	/// which HandleAnimalMoveEvent treats like any animal other than WOLF.
	/// </summary>
	private AnimalSpirit m_mountedAnimal;
	/// <summary>
	/// A per-instance clone of the ObjectTransparency material made in OnAwake, so changes made
	/// through the property do not alter the loaded asset.
	/// </summary>
	private Material m_transparencyMaterial;

	/// <summary>
	/// Set in OnAwake to the instance that woke most recently; MenuIdle reaches the waver through
	/// it.
	/// </summary>
	public static CameraAnimation Instance { get; private set; }

	public bool IsInsideTunnel
	{
		get{return m_enterTunnel;}
	}
	
	public Waver waver{
		get{return m_cameraWaver;}
	}

	public Material transparencyMaterial{
		get{return m_transparencyMaterial;}
	}

	public void Flash() {	
		m_cameraFlash.GetComponent<CameraFlash>().Flash ();
	}

	public SmoothFollowCamera followCamera{
		get{return m_followCamera;}
	}

	protected override void OnAwake(){

		Instance = this;
		//get the camera game component
		m_camera = cameraContainer.transform.GetChild (0).GetComponent<Camera>();

		//get the follow camera component
		m_followCamera = this.gameObject.GetComponent<SmoothFollowCamera>();
		
		m_cameraWaver = cameraContainer.GetComponent<Waver>();

		m_cameraShake = cameraContainer.GetComponent<CameraShake>();

		m_transparencyMaterial = (Material)Instantiate(Resources.Load("Materials/ObjectTransparency"));

		// Subscribed here rather than in OnEnable and removed only in OnDestroy, so the container
		// is re-parented even while this component is disabled.
		EventServer.UIBackgroundDisableEvent += HandleUIBackgroundDisableEvent;
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable();
		// Each handler added here must have a matching removal in OnDisable, or it stays attached
		// after disable and keeps moving a disabled camera.
		EventServer.FTEIntroEvent 					+= HandleFTEIntroEvent;
		EventServer.EagleDropInEvent 					+= EagleDropIn;
		EventServer.DropInCameraEvent 					+= DropIn;
		EventServer.RampEvent 							+= Ramp;
		EventServer.BeginSuperJumpEvent 				+= SuperJumpStart;
		EventServer.EndSuperJumpEvent 					+= SuperJumpEnd;
		EventServer.EagleEvent 							+= Eagle;
		EventServer.BuffaloEvent 						+= Buffalo;
		EventServer.WolfEvent 							+= Wolf;
		EventServer.BoulderDeathEvent					+= HandleBoulderDeath;
		EventServer.LowDeathEvent						+= HandleLowDeath;
		EventServer.HighDeathEvent						+= HandleHighDeath;
		EventServer.DeathFallEvent						+= HandleFallDeath;
		EventServer.GrindEvent 							+= HandleGrindEvent;
		EventServer.ResetCameraPosition 				+= ResetCameraPosition;
		EventServer.SpiritJumpEvent 					+= SpiritJump;
		EventServer.StartDoubleSegmentTriggerEvent 		+= DoubleSegment;
		EventServer.StartDoubleHighSegmentTriggerEvent 	+= HighDoubleSegment;
		EventServer.ChangeCameraEvent 					+= ChangeCameraManually;
		EventServer.AnimalMountStartEvent 				+= HandleAnimalMountEvent;
		EventServer.AnimalDismountStartEvent 			+= HandleAnimalDismountEvent;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventServer.FTEIntroEvent 						-= HandleFTEIntroEvent;
		EventServer.DropInCameraEvent 					-= DropIn;
		EventServer.EagleDropInEvent 					-= EagleDropIn;
		EventServer.RampEvent 							-= Ramp;
		EventServer.BeginSuperJumpEvent 				-= SuperJumpStart;
		EventServer.EndSuperJumpEvent 					-= SuperJumpEnd;
		EventServer.EagleEvent 							-= Eagle;
		EventServer.BuffaloEvent 						-= Buffalo;
		EventServer.WolfEvent 							-= Wolf;
		EventServer.LowDeathEvent						-= HandleLowDeath;
		EventServer.BoulderDeathEvent					-= HandleBoulderDeath;
		EventServer.HighDeathEvent						-= HandleHighDeath;
		EventServer.DeathFallEvent						-= HandleFallDeath;
		EventServer.GrindEvent 							-= HandleGrindEvent;
		EventServer.ResetCameraPosition 				-= ResetCameraPosition;
		EventServer.SpiritJumpEvent 					-= SpiritJump;
		EventServer.StartDoubleSegmentTriggerEvent 		-= DoubleSegment;
		EventServer.StartDoubleHighSegmentTriggerEvent 	-= HighDoubleSegment;
		EventServer.ChangeCameraEvent 					-= ChangeCameraManually;
		EventServer.AnimalMountStartEvent 				-= HandleAnimalMountEvent;
		EventServer.AnimalDismountStartEvent 			-= HandleAnimalDismountEvent;
	}

	void OnDestroy()
	{
		EventServer.UIBackgroundDisableEvent -= HandleUIBackgroundDisableEvent;
	}

	/// <summary>
	/// Light shake. DeathSequence uses a stronger first argument of 0.2f for crashes, with the same
	/// 0.5f second argument.
	/// </summary>
	public void Shake() {
		m_cameraShake.Shake ( 0.1f, 0.5f );
	}

	/// <summary>
	/// Enabling with a warm-up above zero also calls WarmUp with that time, and disabling calls
	/// ReCenter. For example, Wave(true, 2f) enables the waver and warms it up over 2s, while
	/// Wave(true, 0) only enables it.
	/// </summary>
	public void Wave( bool isEnabled, float warmupTime = 0f ){

		m_cameraWaver.enabled = isEnabled;

		if( isEnabled && warmupTime > 0 ){

			m_cameraWaver.WarmUp( warmupTime );
		}

		if( !isEnabled ){

			m_cameraWaver.ReCenter();
		}
	}

	/// <summary>
	/// A zero animationTime sets the field of view at once. Any other value starts a DOTween tween
	/// to fov over that many seconds with the given ease, as in SetFOV(80f, 0.35f, Ease.OutSine) in
	/// DropIn.
	/// </summary>
	public void SetFOV( float fov, float animationTime = 0f, Ease easeCurve = Ease.Linear ) {

		if (animationTime == 0) {
			m_camera.fieldOfView = fov;
		} else {
			m_camera.DOFieldOfView( fov, animationTime ).SetEase ( easeCurve );
		}
	}

	/// <summary>
	/// Snaps the rig to a preset framing for the menu, normal gameplay or tunnel gameplay. Every
	/// running LeanTween is cancelled first, so a scripted path cannot keep moving the camera after
	/// the reset.
	/// </summary>
	private void ResetCameraPosition( CameraPositionType positionType ){

		LeanTween.cancelAll (false);

		switch (positionType) {
			
		// Menu framing: lookAtTarget on, angle 90, distance 2 and height 1, followed by the idle
		// sway from MenuIdle.
		case CameraPositionType.MAIN_MENU:
			m_enterTunnel                        = false;
			m_followCamera.RegularCamera ();

			m_followCamera.snapToHeightLevel     = false;

			m_followCamera.SetLookTarget( SmoothFollowCamera.FocusPoint.MIDDLE );
			m_followCamera.lookAtTarget          = true;
			m_followCamera.angleFromTarget       = 90f;
			m_followCamera.yHeight               = 1f;
			m_followCamera.xzDistance            = 2.0f;
				
			MenuIdle();
			break;
			
		// Default gameplay framing: height snapping on, look target 25 units along +x, angle -90,
		// height 4 and distance 4.5.
		case CameraPositionType.DEFAULT_GAMEPLAY:
			m_enterTunnel = false;
			m_followCamera.RegularCamera ();
			
			m_followCamera.snapToHeightLevel = true;
			
			m_followCamera.SetLookTarget (Vector3.right * 25);
			m_followCamera.angleFromTarget = -90;
			
			m_followCamera.yHeight = 4.0f;
			m_followCamera.xzDistance = 4.5f;
			break;
			
		// Tunnel framing differs from default gameplay only in its lower height of 3 and shorter
		// distance of 2.4, and it raises the tunnel flag.
		case CameraPositionType.TUNNEL_GAMEPLAY:
			m_enterTunnel = true;
			
			m_followCamera.RegularCamera ();
			
			m_followCamera.snapToHeightLevel = true;
			
			m_followCamera.SetLookTarget (Vector3.right * 25);
			m_followCamera.angleFromTarget = -90;
			
			m_followCamera.yHeight = 3.0f; 
			m_followCamera.xzDistance = 2.4f;

			break;
			
		// Any other value leaves the follow settings untouched, but the tweens are still cancelled
		// and the snap below still runs.
		default:
			break;
			
		}
		
		// Forcing the look, distance and height lerps to 1 and running one follow update and one
		// look update moves the camera straight to the new preset. The overrides are then cleared
		// so later changes blend again. Without this block the camera would ease in from wherever
		// it was.
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.LOOK_AT, true, 1);
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.DISTANCE, true, 1);
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.HEIGHT, true, 1);
		
		m_followCamera.FollowTargetUpdate ();
		m_followCamera.LookAtTargetUpdate ();
		
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.LOOK_AT, false, 0);
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.DISTANCE, false, 0);
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.HEIGHT, false, 0);
		
	}

	/// <summary>
	/// Gentle menu sway: rotation only, with range 1 on y and 0.5 on z, both at speed 1, enabled
	/// with no warm-up.
	/// </summary>
	public void MenuIdle(){
		Instance.waver.wavePosition       = false;
		Instance.waver.waveRotation = true;
		
		m_cameraWaver.yRotationRange = 1f;
		m_cameraWaver.yRotationSpeed = 1f;
		
		m_cameraWaver.zRotationRange = 0.5f;
		m_cameraWaver.zRotationSpeed = 1f;

		Wave ( true, 0 );
	}
	
	/// <summary>
	/// First-play intro on a fixed timeline. Path 1 runs from 0 to 2.8s. Path 2 runs from 2.8 to
	/// 3.2s and turns looking back on and applies the warrior colours. The camera then rests until
	/// path 3 starts at 6s and runs for 1.5s, after which waving resumes with a 2s warm-up. All
	/// three tweens are scheduled at once, so their delays alone set the order.
	/// </summary>
	private void HandleFTEIntroEvent(){
		
		m_followCamera.AddAsChildOfTarget();
		
		// Following and looking are both off, so only the path tweens move the camera until the
		// second segment turns looking back on.
		m_followCamera.followTarget  = false;
		m_followCamera.lookAtTarget = false;
		
		Wave ( false, 0 );
		LeanTweenPath pathFirstDoor = LTAnimations.Instance.ltPaths[LTAnimationID.EAGLE_DROP_IN_CAMERA_1];
		LeanTween.moveLocal(this.gameObject, pathFirstDoor.vec3, 2.8f).setOrientToPath(false).setEase(LeanTweenType.linear);
		
		LeanTweenPath pathRotationToDoor = LTAnimations.Instance.ltPaths[LTAnimationID.EAGLE_DROP_IN_CAMERA_2];
		LeanTween.moveLocal(this.gameObject, pathRotationToDoor.vec3, 0.4f).setOrientToPath(false).setOnStart(()=>{ 
			m_followCamera.lookAtTarget = true;
			EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, 0f);
			m_followCamera.SetLookTarget(new Vector3(-25,180,0) );
			m_followCamera.TweenLerpValue( 0.4f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, false);
		}).setEase (LeanTweenType.easeOutQuad).setDelay(2.8f);

		LeanTweenPath pathRotationBack = LTAnimations.Instance.ltPaths[LTAnimationID.EAGLE_DROP_IN_CAMERA_3];
		LeanTween.moveLocal(this.gameObject, pathRotationBack.vec3, 1.5f).setOrientToPath(false).setOnStart(()=>{ 	
			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.BOTTOM);
			m_followCamera.TweenLerpValue( 0.25f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.Linear, false);
		}).setEase (LeanTweenType.easeOutQuint).setDelay(6f).setOnComplete(()=>{ 
			Wave ( true, 2f );
			
		});	
	}
	
	/// <summary>
	/// Two-part eagle drop-in. First comes a 2s move along path 4. At 2s a 3s move along path 5
	/// starts; it turns on a rotation-only sway and, 0.5s later, re-aims the look target ahead.
	/// When that move ends, the rig returns to ride settings.
	/// </summary>
	private void EagleDropIn ( bool active ) {

		Wave ( false, 0 );
		LeanTweenPath pathFirstDoor = LTAnimations.Instance.ltPaths[LTAnimationID.EAGLE_DROP_IN_CAMERA_4];
		LeanTween.moveLocal(this.gameObject, pathFirstDoor.vec3, 2f).setOrientToPath(false).setEase(LeanTweenType.easeInOutSine);
		
		LeanTweenPath pathRotationToDoor = LTAnimations.Instance.ltPaths[LTAnimationID.EAGLE_DROP_IN_CAMERA_5];
		LeanTween.moveLocal(this.gameObject, pathRotationToDoor.vec3, 3f).setOrientToPath(false).setEase (LeanTweenType.linear).setDelay(2f).setOnStart(()=>{ 
			StartCoroutine( SetLookCamera ( 0.5f ) );
			m_cameraWaver.wavePosition = false;
			m_cameraWaver.waveRotation = true;
			m_cameraWaver.zRotationRange = 1f;
			m_cameraWaver.zRotationSpeed = 12;
			m_cameraWaver.yRotationRange = 0.75f;
			m_cameraWaver.yRotationSpeed = 20;

			Wave ( true, 2f );
		}).setOnComplete( HandleDropInCameraComplete );
	}

	/// <summary>
	/// Ground drop-in made of four path moves whose delays start each one about when the previous
	/// ends: 1.37+0.5≈1.9, 1.9+0.65=2.55, 2.55+0.75≈3.35. The last move lasts 2s, ends at 5.35s and
	/// calls HandleDropInCameraComplete. The field of view widens to 80 and then to 90 during the
	/// first two moves.
	/// </summary>
	private void DropIn () {
		
		Wave ( false, 0 );
		m_followCamera.AddAsChildOfTarget();
		m_followCamera.followTarget = false;

		LeanTweenPath pathRotation = LTAnimations.Instance.ltPaths[LTAnimationID.CAMERA_DROP_IN_1];
		LeanTween.moveLocal(this.gameObject, pathRotation.vec3, 0.5f).setOrientToPath(false).setDelay(1.37f).setOnStart(()=>{ 

			EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, 2f);

			SetFOV( 80f, 0.35f, Ease.OutSine );

			m_followCamera.lookAtTarget = true;
			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.MIDDLE );
			m_followCamera.TweenLerpValue( 0.425f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutSine, false);

		}).setEase(LeanTweenType.easeOutSine);

		LeanTweenPath pathRotation2 = LTAnimations.Instance.ltPaths[LTAnimationID.CAMERA_DROP_IN_2];
		LeanTween.moveLocal(this.gameObject, pathRotation2.vec3, .65f).setOrientToPath(false).setEase(LeanTweenType.easeInSine).setOnStart(()=>{ 

			SetFOV( 90f, 1f, Ease.OutQuad );
				
		}).setDelay(1.9f);

		LeanTweenPath pathRotation3 = LTAnimations.Instance.ltPaths[LTAnimationID.CAMERA_DROP_IN_3];
		LeanTween.moveLocal(this.gameObject, pathRotation3.vec3, 0.75f).setOrientToPath(false).setEase(LeanTweenType.easeOutSine).setDelay(2.55f);

		LeanTweenPath pathRotation4 = LTAnimations.Instance.ltPaths[LTAnimationID.CAMERA_RIDE_POSITION];
		LeanTween.moveLocal(this.gameObject, pathRotation4.vec3, 2f).setOrientToPath(false).setEase(LeanTweenType.easeInOutQuad).setDelay(3.35f).setOnStart(()=>{ 
			StartCoroutine( SetLookCamera ( 1.25f ) );
			}).setOnComplete( HandleDropInCameraComplete );
	}

	/// <summary>
	/// Waits the given seconds, then aims at the point 25 units along +x and tweens the look lerp
	/// over 2s. Running as a coroutine lets the wait begin inside a tween's start callback without
	/// holding that callback up.
	/// </summary>
	private IEnumerator SetLookCamera ( float delay ) {
		yield return new WaitForSeconds(delay);
		m_followCamera.SetLookTarget( Vector3.right * 25 );
		m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.InOutQuad, true);
		yield return null;
	}

	/// <summary>
	/// Restores the ride framing at the end of either drop-in: angle -90, distance 3, height 4.5.
	/// The distance override is replaced by one on DISTANCE_Z before RegularCamera hands control
	/// back to following.
	/// </summary>
	private void HandleDropInCameraComplete ()
	{
		
		m_followCamera.angleFromTarget = -90;
		m_followCamera.xzDistance = 3.0f;
		m_followCamera.yHeight = 4.5f;
		m_followCamera.heightLerpRate = 2.5f;
		m_followCamera.distanceLerpRate = 6.0f;
		m_followCamera.snapToHeightLevel = true;
		
		m_followCamera.StopLerpOverride(SmoothFollowCamera.PropertyType.DISTANCE);
		m_followCamera.SetLerpOverride (SmoothFollowCamera.PropertyType.DISTANCE_Z, true, 1f);
		
		m_followCamera.RegularCamera ();
	}

	/// <summary>
	/// Entering a ramp turns height snapping off and moves the camera along the quarter-pipe path
	/// for 3.5s. Leaving cancels any tween still running on this object, so a short ramp cuts the
	/// path off, then returns to the regular camera aimed 25 units ahead.
	/// </summary>
	private void Ramp ( bool active ) {
		
		if ( active ) {			
			m_followCamera.snapToHeightLevel = false;		
			m_followCamera.AddAsChildOfTarget();	
			LeanTweenPath path = LTAnimations.Instance.ltPaths[LTAnimationID.QUARTER_PIPE_JUMP];
			LeanTween.moveLocal (this.gameObject, path.vec3, 3.5f).setOrientToPath (false).setEase (LeanTweenType.easeOutQuad);
			m_followCamera.SetLookTarget( SmoothFollowCamera.FocusPoint.MIDDLE );
			m_followCamera.TweenLerpValue( 1f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, false );
		} else {	
			if ( LeanTween.isTweening(this.gameObject) ) {
				LeanTween.cancel ( this.gameObject );
			}	
			m_followCamera.RegularCamera ();	
			m_followCamera.SetLookTarget( Vector3.right * 25 );	
			m_followCamera.snapToHeightLevel = true;
			m_followCamera.TweenLerpValue ( 0.5f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.InOutQuad, true );

		}
	}

	private void HandleAnimalMountEvent(AnimalSpirit animal, EventServer.MountType mountType){
		m_mountedAnimal = animal;
	}

	private void HandleAnimalDismountEvent(AnimalSpirit animal){
		m_mountedAnimal = AnimalSpirit.COUNT;
	}

	/// <summary>
	/// While the eagle is active, the camera pulls in to distance 3 and height 3 and looks at the
	/// top point. On exit in GAME state it returns to distance 4 and height 4.5, and the look blend
	/// passes 2f as its second argument where the others pass 0. Outside GAME, the whole menu
	/// preset is applied instead.
	/// </summary>
	private void Eagle ( bool active ) {
		
		if ( active ) {

			m_followCamera.xzDistance = 3f;
			m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.DISTANCE, Ease.OutQuad, false);
			
			m_followCamera.lookLerpRate = 2;
			
			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.TOP);
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, true);
			
			m_followCamera.yHeight = 3;
			m_followCamera.heightLerpRate = 3;
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);
			
		} else if (GameLogic.GetInstance().gameState == GameLogic.GameState.GAME) {

			m_followCamera.xzDistance = 4;
			
			m_followCamera.yHeight = 4.5f;
			m_followCamera.heightLerpRate = 2.5f;
			
			m_followCamera.SetLookTarget (Vector3.right * 25);
			m_followCamera.TweenLerpValue(2f, 2f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.InOutQuad, true);

			m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.DISTANCE, Ease.OutQuad, true);

			m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);
		} else {
			ResetCameraPosition ( CameraPositionType.MAIN_MENU );
		}
	}

	/// <summary>
	/// Buffalo framing depends on the tunnel flag. On entry the height is 2.5 inside a tunnel and 5
	/// outside; on exit it is 2.4 and 4.5. Entry also adds a stronger sway than the menu one (z
	/// range 2, y range 3) with a 0.5s warm-up, and exit turns the sway off.
	/// </summary>
	private void Buffalo ( bool active ) {

		if ( active ) {
			if( m_enterTunnel ){
				m_followCamera.yHeight = 2.5f;
			}else{
				m_followCamera.yHeight = 5.0f;
			}
			
			m_followCamera.xzDistance = 4.0f;

			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.FORWARD);
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, false);

			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.DISTANCE_Z, Ease.OutQuad, false);
			
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, false);

			m_cameraWaver.waveRotation = true;
			m_cameraWaver.zRotationRange = 2f;
			m_cameraWaver.zRotationSpeed = 5;
			m_cameraWaver.yRotationRange = 3f;
			m_cameraWaver.yRotationSpeed = 10;

			Wave ( true, .5f );			
		} else {
			if( m_enterTunnel ){
				m_followCamera.yHeight = 2.4f;
			}else{
				m_followCamera.yHeight = 4.5f;
			}

			m_followCamera.xzDistance = 3.0f;
			
			m_followCamera.SetLookTarget( Vector3.right * 25);
			m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, true);

			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.DISTANCE_Z, Ease.OutQuad, false);
			
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);
			Wave ( false, 0f );	
		}
	}

	/// <summary>
	/// Each active call adds one AnimalMoveEvent subscription and each inactive call removes one.
	/// Calls must therefore come in matched pairs, or HandleAnimalMoveEvent runs more than once per
	/// move or keeps running after the wolf ends.
	/// </summary>
	private void Wolf ( bool active ) {
		
		if ( active ) {
			m_followCamera.yHeight = 4.0f;

			m_followCamera.lookLerpRate = 2.5f;
			m_followCamera.heightLerpRate = 3;
		
			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.FORWARD);
			m_followCamera.TweenLerpValue(0.3f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, false);
			
			m_followCamera.TweenLerpValue(0.3f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);
		
			EventServer.AnimalMoveEvent += HandleAnimalMoveEvent;

		} else {
			m_followCamera.yHeight = 4.5f;
			m_followCamera.lookLerpRate = 3;
			m_followCamera.heightLerpRate = 2.5f;

			m_followCamera.SetLookTarget (Vector3.right * 25);
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, true);
			
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);	

			EventServer.AnimalMoveEvent -= HandleAnimalMoveEvent;
		}
	}

	/// <summary>
	/// Acts only while the mounted animal is the wolf. An upward move tweens the height to 3 with
	/// TweenLerpValue(1f, 0.3f, ...), and landing tweens it back to the wolf height of 4 over
	/// 0.25s. Other movement types do nothing.
	/// </summary>
	void HandleAnimalMoveEvent (EventServer.MovementType movementType)
	{
		switch(movementType){
		case EventServer.MovementType.Up:
			if(m_mountedAnimal == AnimalSpirit.WOLF){
				m_followCamera.yHeight = 3f;
				m_followCamera.TweenLerpValue(1f, 0.3f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.InOutSine, false);
			}
			break;
		case EventServer.MovementType.Land:
			if(m_mountedAnimal == AnimalSpirit.WOLF){
				m_followCamera.yHeight = 4.0f;
				m_followCamera.TweenLerpValue(0.25f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);	
			}
			break;
		}
	}

	/// <summary>
	/// Grinding pulls the camera to distance 3 and height 3. It stops any look override before
	/// aiming at the top point, so the look follows at lookLerpRate 3 instead of a running tween.
	/// Ending restores height 4.5 and blends the look back with 1f as the second argument.
	/// </summary>
	private void HandleGrindEvent ( bool activate ) {
		
		if ( activate ) {
			m_followCamera.xzDistance     = 3f;
			m_followCamera.yHeight        = 3;

			m_followCamera.lookLerpRate   = 3;
			m_followCamera.StopLerpOverride ( SmoothFollowCamera.PropertyType.LOOK_AT );
			m_followCamera.SetLookTarget ( SmoothFollowCamera.FocusPoint.TOP );
		} else {
			m_followCamera.xzDistance = 3;		
			m_followCamera.yHeight = 4.5f;
						
			m_followCamera.SetLookTarget (Vector3.right * 25);
			m_followCamera.TweenLerpValue(2f, 1f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, true);
		}
	}

	/// <summary>
	/// A super jump frees the height snap, centres the look on the middle point and closes the
	/// distance to 2.5. SuperJumpEnd reverses this to distance 4 with snapping back on, and both
	/// blend DISTANCE_Z over 1s.
	/// </summary>
	private void SuperJumpStart () {

		m_followCamera.snapToHeightLevel = false;
		m_followCamera.SetLookTarget (SmoothFollowCamera.FocusPoint.MIDDLE);
		m_followCamera.xzDistance = 2.5f;
		
		m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.DISTANCE_Z, Ease.OutQuad, false);

	}

	private void SuperJumpEnd () {

		m_followCamera.snapToHeightLevel = true;

		m_followCamera.SetLookTarget( Vector3.right * 25);
		m_followCamera.xzDistance = 4;

		m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.DISTANCE_Z, Ease.OutQuad, false);
	}

	/// <summary>
	/// Each phase starts its own shot. Approaching moves along the first path for 2s. Crossing
	/// moves along the second for 3s, then aims 5 units along -x. Dropping back in runs the long 8s
	/// path. Landing restores the regular camera at distance 3 and height 4.5. Any other phase does
	/// nothing.
	/// </summary>
	private void SpiritJump(StateGiftToSpirit.SpiritJumpPhase phase){
		switch(phase){
		case StateGiftToSpirit.SpiritJumpPhase.APPROCHING_GATE:
			m_followCamera.AddAsChildOfTarget();
			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.MIDDLE);
			
			LeanTweenPath pathBeginning = LTAnimations.Instance.ltPaths[LTAnimationID.SPIRIT_JUMP_1];
			LeanTween.moveLocal(this.gameObject, pathBeginning.vec3, 2.0f).setEase(LeanTweenType.easeInOutSine);
			break;
		case StateGiftToSpirit.SpiritJumpPhase.CROSSING_GATE:
			LeanTweenPath pathPassing = LTAnimations.Instance.ltPaths[LTAnimationID.SPIRIT_JUMP_2];
			LeanTween.moveLocal(this.gameObject, pathPassing.vec3, 3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(()=>{ 
				m_followCamera.SetLookTarget(Vector3.right * -5);
			});
			break;
		case StateGiftToSpirit.SpiritJumpPhase.DROPPING_BACK_IN:
			m_followCamera.SetLookTarget(SmoothFollowCamera.FocusPoint.MIDDLE);
			LeanTweenPath pathEnd = LTAnimations.Instance.ltPaths[LTAnimationID.SPIRIT_JUMP_CAMERA_DROP_IN];
			LeanTween.moveLocal(this.gameObject, pathEnd.vec3, 8.0f).setEase(LeanTweenType.easeInOutQuad);
			break;
		case StateGiftToSpirit.SpiritJumpPhase.LANDING:
			m_followCamera.RegularCamera();
			m_followCamera.SetLookTarget(Vector3.right * 25);
			
			m_followCamera.xzDistance = 3f;
			m_followCamera.yHeight = 4.5f;
			
			m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.InOutQuad, true);
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.DISTANCE, Ease.InOutQuad, true);
			m_followCamera.TweenLerpValue(1f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.InOutQuad, true);
			break;
		}
		
	}

	/// <summary>
	/// Tunnel entry lowers the camera to height 2.4 and distance 3 and raises the tunnel flag; exit
	/// returns to 4.5 and 4. Only HEIGHT gets a TweenLerpValue call here, while the distance value
	/// is just assigned.
	/// </summary>
	private void DoubleSegment ( bool active ) {
		
		if ( active ) {
			m_enterTunnelPosition = GameLogic.GetInstance().playerInfo.Position.z;
			
			m_followCamera.yHeight = 2.4f;
			m_followCamera.xzDistance = 3f;
			
			m_enterTunnel = true;
			
			m_followCamera.TweenLerpValue(.5f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);
			
		} else {
			
			m_followCamera.yHeight = 4.5f;
			m_followCamera.xzDistance = 4;
			
			m_enterTunnel = false;
			
			m_followCamera.TweenLerpValue(1.5f, 0f, SmoothFollowCamera.PropertyType.HEIGHT, Ease.OutQuad, true);
			
		}
	}

	/// <summary>
	/// Sets maxHeight to 7 while a high double segment is active and back to 0 afterwards, and
	/// copies the active flag into the tunnel flag.
	/// </summary>
	private void HighDoubleSegment ( bool active ) {
		if ( active ) {
			m_followCamera.maxHeight = 7;
			
		} else {
			
			m_followCamera.maxHeight = 0;
			
		}
		m_enterTunnel = active;
	}

	/// <summary>
	/// Both branches clear the tunnel flag. Active gives a low, close view (height 1.7, distance
	/// 2.5); inactive gives the usual 4.5 and 4.
	/// </summary>
	private void ChangeCameraManually ( bool active ) {
		
		if ( active ) {
			
			m_followCamera.yHeight = 1.7f;
			m_followCamera.xzDistance = 2.5f;
			
			m_enterTunnel = false;
		} else {
			
			m_followCamera.yHeight = 4.5f;
			m_followCamera.xzDistance = 4;
			
			m_enterTunnel = false;
		}
	}

	/// <summary>
	/// Each death handler only picks the look point and the path; DeathSequence does the rest.
	/// </summary>
	private void HandleLowDeath(){
		DeathSequence(SmoothFollowCamera.FocusPoint.FORWARD, LTAnimationID.CRASH);
	}

	private void HandleHighDeath(){
		DeathSequence(SmoothFollowCamera.FocusPoint.HIGHTOP, LTAnimationID.CRASH);
	}

	/// <summary>
	/// Falls over water use the water path aimed at the middle point; other falls use the fall path
	/// aimed at HIGHTOP.
	/// </summary>
	private void HandleFallDeath(){
		if (GameLogic.GetInstance().playerInfo.isOverWater){
			DeathSequence(SmoothFollowCamera.FocusPoint.MIDDLE, LTAnimationID.WATER);
		}else{
			DeathSequence(SmoothFollowCamera.FocusPoint.HIGHTOP, LTAnimationID.FALL);
		}
	}

	private void HandleBoulderDeath(){
		DeathSequence(SmoothFollowCamera.FocusPoint.MIDDLE, LTAnimationID.CRASH);
	}

	/// <summary>
	/// Attaches the camera to the target, stops following and plays a 6s death path fitted to the
	/// current camera height and turned away from obstacles. The shared path transform is shifted
	/// and scaled only while the tween is set up. Its saved local pose is put back at the end, so
	/// the next death starts from the same unmodified path.
	/// </summary>
	private void  DeathSequence(SmoothFollowCamera.FocusPoint focusPoint, LTAnimationID animationID){
		m_followCamera.AddAsChildOfTarget();
		m_followCamera.followTarget = false;
		m_followCamera.lookAtTarget = true;
		m_followCamera.SetLookTarget( focusPoint );
		
		m_followCamera.TweenLerpValue(2f, 0f, SmoothFollowCamera.PropertyType.LOOK_AT, Ease.OutQuad, true);

		LeanTweenPath path = LTAnimations.Instance.ltPaths[animationID];
		Transform transform = path.transform;

		Vector3 localPosition = transform.localPosition;
		Quaternion localRotation = transform.localRotation;
		Vector3 localScale = transform.localScale;
		
		// The first path point is taken as the top and the last as the bottom, with h as the
		// camera's height above the target. For a path whose origin sits at zero height, the shift
		// and scale below turn a point's y into minY + yScale·(y − minY), so the first point lands
		// at h and the last stays at minY. For example, with maxY 5, minY 1 and h 3, yScale is 0.5
		// and the shift is 1·(3−5)/(1−5) = 0.5, giving 5 → 3 and 1 → 1. Equal maxY and minY give a
		// non-finite scale.
		var maxY = path.pts[0].position.y;
		var minY = path.pts[path.pts.Length -1].position.y;
		var fromBottomToSpot = m_followCamera.transform.position.y - m_followCamera.Target.position.y;

		var yScale = (fromBottomToSpot - minY) / (maxY - minY);

		transform.position += new Vector3(0, minY * (fromBottomToSpot - maxY) / (minY - maxY), 0);
		transform.localScale =  new Vector3(1, yScale, 1);

		// Inside a tunnel, the Right lane marks the left side as blocked from the start, and the
		// Down lane marks the right side.
		bool leftFar = IsInsideTunnel && GameLogic.GetInstance().playerInfo.currentLane == PlayerInfo.Path.Right;
		bool rightFar = IsInsideTunnel && GameLogic.GetInstance().playerInfo.currentLane == PlayerInfo.Path.Down;
		Vector3[] points = path.vec3;
		Vector3 worldPoint, mirroredWorldPoint;
		// Gathers every active object on the Obstacle layer that has a Collider, once, so the
		// per-point tests below do not search the scene again.
		GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		List<GameObject> gameObjectWithCollider = new List<GameObject>();
		int obstacleLayer = LayerMask.NameToLayer("Obstacle");
		foreach(GameObject gameObject in gameObjects){
			if(gameObject.layer == obstacleLayer && gameObject.GetComponent<Collider>() != null && gameObject.activeInHierarchy){
				gameObjectWithCollider.Add(gameObject);
			}
		}

		// Each path point is taken relative to the first and placed at this object's position. It
		// is then tested against every obstacle, together with its mirror across x. A point inside
		// any collider marks that side as blocked, and the loop stops early once both sides are
		// blocked.
		for (int i=0;i<points.Length; i++){
			if(rightFar && leftFar) break;
			Transform trans = this.gameObject.transform;
			worldPoint = trans.position + points[i] - points[0];
			Vector3 mirroredLocalpositioni = new Vector3(-points[i].x, points[i].y, points[i].z);
			mirroredWorldPoint = trans.position + mirroredLocalpositioni - points[0];

			foreach(GameObject gameObject in gameObjectWithCollider){
				if(!leftFar && IsInside(gameObject.GetComponent<Collider>(), worldPoint)){
					leftFar = true;
				}
				if(!rightFar && IsInside(gameObject.GetComponent<Collider>(), mirroredWorldPoint)){
					rightFar = true;
				}
			}
		}

		// Direction picks which version of the path plays: 1 keeps it and −1 mirrors it on x.
		// Random.Range(0, 2) returns 0 or 1, so with both sides clear, 0 gives −1 and 1 gives 1.
		// With one side blocked, the version for the other side is chosen.
		int direction = 1;
		if(!leftFar && !rightFar){
			direction = UnityEngine.Random.Range(0, 2) % 2 == 0 ? -1 : 1;
		}else if(!leftFar && rightFar){
			direction = 1;
		}else if(leftFar && !rightFar){
			direction = -1;
		}

		// If either side is clear, the chosen version of the path plays. With both blocked, the
		// centre path for this kind of death is fitted the same way, played, and restored at once.
		if(!leftFar || !rightFar){
			transform.localScale = new Vector3(direction * 1, yScale, 1);
			LeanTween.moveLocal(this.gameObject, path.vec3, 6.0f).setEase(LeanTweenType.easeOutQuint);
		}else{
			LeanTweenPath centerPath = LTAnimations.Instance.ltPaths[LTAnimationID.CRASH_CENTER];
			if(animationID == LTAnimationID.CRASH){
				centerPath = LTAnimations.Instance.ltPaths[LTAnimationID.CRASH_CENTER];
			}else if(animationID == LTAnimationID.FALL){
				centerPath = LTAnimations.Instance.ltPaths[LTAnimationID.FALL_CENTER];
			}else if(animationID == LTAnimationID.WATER){
				centerPath = LTAnimations.Instance.ltPaths[LTAnimationID.WATER_CENTER];
			}
			Transform centerTransform = centerPath.transform;
			Vector3 centerLocalPosition = centerTransform.localPosition;
			Quaternion centerLocalRotation = centerTransform.localRotation;
			Vector3 centerLocalScale = centerTransform.localScale;

			centerTransform.position += new Vector3(0, minY * (fromBottomToSpot - maxY) / (minY - maxY), 0);
			centerTransform.localScale =  new Vector3(1, yScale, 1);
			LeanTween.moveLocal(this.gameObject, centerPath.vec3, 6.0f).setEase(LeanTweenType.easeOutQuint);

			centerTransform.localPosition = centerLocalPosition;
			centerTransform.localRotation = centerLocalRotation;
			centerTransform.localScale = centerLocalScale;
		}

		transform.localPosition = localPosition;
		transform.localRotation = localRotation;
		transform.localScale = localScale;

		// Only crashes shake the camera, and harder than Shake does.
		if(animationID == LTAnimationID.CRASH){
			m_cameraShake.Shake ( 0.2f, 0.5f );
		}
	}

	/// <summary>
	/// Casts from the point toward the collider's bounds centre, limited to that distance and
	/// tested against this collider alone. A ray that starts inside a collider does not hit it, so
	/// no hit is taken to mean the point is inside.
	/// </summary>
	private bool IsInside(Collider test, Vector3 point){
		Vector3 center = test.bounds.center;
		
		// Cast our ray
		Vector3 direction = center - point;
		Ray ray = new Ray(point, direction);
		
		RaycastHit hitInfo;
		bool hit = test.Raycast(ray, out hitInfo, direction.magnitude);
		return !hit;
	}


	/// <summary>
	/// Whatever the background type, puts cameraContainer back under this object with zero local
	/// position and rotation.
	/// </summary>
	private void HandleUIBackgroundDisableEvent(UIBackgroundType bgType){
		Transform cameraContainerTransform = cameraContainer.transform;
		cameraContainerTransform.parent = this.transform;
		cameraContainerTransform.localPosition = Vector3.zero;
		cameraContainerTransform.localRotation = Quaternion.identity;
	}
	
}
