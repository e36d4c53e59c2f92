/*
 * Drives the player's Animator, and a low-detail LOD animator, from gameplay events. OnEnable
 * subscribes a handler to each of many EventServer events and OnDisable removes them. Each handler
 * sets bools or triggers, or plays a state directly. The isMounting and isOfferingAGiftToSpirit
 * flags block moves, jumps and crouches, and isRidingFlyingAnimal enables up and down movement.
 * Death events run a DOTween sequence that slows both animators, swaps to the low-poly model,
 * explodes its mesh, and then lets a coroutine raise FinishCrashing after the summed duration.
 * Mount events build state names from the animal and mount type and attach a one-shot dismount
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;

public class CharacterAnimation : AbstractAnimation
{
	public GameObject skateboardContainer;

	/// <summary>
	/// Copied into BlobShadowManager's follow list by ResetBlobShadowTargets.
	/// </summary>
	public List<BlobShadowTarget> blobShadowTargets;

	/// <summary>
	/// Low-detail model. It supplies lodAnimator and, through its LODManager, the mesh exploder
	/// used on death.
	/// </summary>
	public GameObject lowPoly01;
	
	/// <summary>
	/// Shown again by most handlers through ResetAllAnimations, and hidden only by
	/// swapLODCharacter.
	/// </summary>
	public GameObject fullDetail;

	/// <summary>
	/// Fetched in OnStart. The FTE intro and DropIn fetch it themselves if it is still null when
	/// they run.
	/// </summary>
	private Animator lodAnimator;
	
	/// <summary>
	/// Set by the JUMP phase of SpiritJumping and cleared by LANDING. While it is true, lateral and
	/// vertical moves, jumps and crouches do nothing.
	/// </summary>
	private bool isOfferingAGiftToSpirit;
		
	/// <summary>
	/// True from mount start until mount finish or ResetDropInAnimation. It blocks jumping and
	/// crouching.
	/// </summary>
	private bool isMounting = false;	
	
	/// <summary>
	/// Set only when mounting EAGLE and cleared on an eagle dismount. MoveUp and MoveDown act only
	/// while it is true.
	/// </summary>
	private bool isRidingFlyingAnimal = false;

	private CharacterAnimationEventHandler m_animationEventHandler;

	/// <summary>
	/// The follow list is cleared first, so with characterActive false the shadow follows no
	/// targets. With true, every target is added back and HandleRespawn runs.
	/// </summary>
	public void ResetBlobShadowTargets(bool characterActive)
	{
		BlobShadowManager.Instance.followTargets.Clear();
		if (characterActive)
		{
			foreach (BlobShadowTarget blobShadowTarget in blobShadowTargets)
			{
				BlobShadowManager.Instance.followTargets.Add(blobShadowTarget);
			}
			BlobShadowManager.Instance.HandleRespawn();
		}
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		this.m_animationEventHandler = GetComponent<CharacterAnimationEventHandler>();
	}

	protected override void OnStart()
	{
		this.lodAnimator = lowPoly01.GetComponent<Animator>();
	}

	/// <summary>
	/// Only a value of exactly 1.0 restores normal speed. Any other value leaves speeds set by a
	/// super jump or a death tween in place.
	/// </summary>
	protected override void ChangeTime(float newTime)
	{
		if (newTime == 1.0F)
		{
			this.animator.speed = 1.0F;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventServer.FTEIntroEvent += HandleFTEIntroEvent;
		EventServer.EagleDropInEvent += EagleDropIn;
		EventServer.DropInEvent += DropIn;
		EventServer.MoveLeftEvent += MoveLeft;
		EventServer.MoveRightEvent += MoveRight;
		EventServer.MoveDownEvent += MoveDown;
		EventServer.MoveUpEvent += MoveUp;
		EventServer.CrouchEvent += Crouching;
		EventServer.JumpEvent += Jump;
		EventServer.BeginSuperJumpEvent += BeginSuperJumping;
		EventServer.BeginSuperJumpTrickEvent += BeginSuperJumpingTrick;
		EventServer.InAirSuperJumpEvent += InAirSuperJumping;
		EventServer.MoveRightSuperJumpEvent += MoveRightSuperJump;
		EventServer.MoveLeftSuperJumpEvent += MoveLeftSuperJump;
		EventServer.EndSuperJumpEvent += EndSuperJumping;
		EventServer.SpiritJumpEvent += SpiritJumping;
		EventServer.BeginBirdJumpEvent += BeginBirdJumping;
		EventServer.EndBirdJumpEvent += EndBirdJumping;
		EventServer.GrindEvent += Grinding;
		EventServer.RampEvent += DoubleRamp;
		EventServer.FallEvent += Falling;
		EventServer.LandEvent += Landing;
		EventServer.ResetDropInAnimation += ResetDropInAnimation;
		EventServer.ResetMovingForwardAnimation += ResetMovingForwardAnimation;
		EventServer.LowDeathEvent += LowDeath;
		EventServer.BoulderDeathEvent += BoulderDeath;
		EventServer.HighDeathEvent += HighDeath;
		EventServer.DeathFallEvent += DeathFall;
		EventServer.ContinueEvent += HandleContinue;
		EventServer.AnimalMountStartEvent += HandleAnimalMountStartEvent;
		EventServer.AnimalMountFinishEvent += HandleAnimalMountFinishEvent;
		EventServer.DestroyPowerUpAnimalEvent += HandleDestroyPowerUpAnimalEvent;
	}

	protected override void OnDisable()
	{
		// Rotation is zeroed before the base disable runs.
		transform.eulerAngles = Vector3.zero;
		base.OnDisable();
		EventServer.FTEIntroEvent -= HandleFTEIntroEvent;
		EventServer.EagleDropInEvent -= EagleDropIn;
		EventServer.DropInEvent -= DropIn;
		EventServer.MoveLeftEvent -= MoveLeft;
		EventServer.MoveRightEvent -= MoveRight;
		EventServer.MoveDownEvent -= MoveDown;
		EventServer.MoveUpEvent -= MoveUp;
		EventServer.CrouchEvent -= Crouching;
		EventServer.JumpEvent -= Jump;
		EventServer.BeginSuperJumpEvent -= BeginSuperJumping;
		EventServer.BeginSuperJumpTrickEvent -= BeginSuperJumpingTrick;
		EventServer.InAirSuperJumpEvent -= InAirSuperJumping;
		EventServer.MoveRightSuperJumpEvent -= MoveRightSuperJump;
		EventServer.MoveLeftSuperJumpEvent -= MoveLeftSuperJump;
		EventServer.EndSuperJumpEvent -= EndSuperJumping;
		EventServer.SpiritJumpEvent -= SpiritJumping;
		EventServer.BeginBirdJumpEvent -= BeginBirdJumping;
		EventServer.EndBirdJumpEvent -= EndBirdJumping;
		EventServer.GrindEvent -= Grinding;
		EventServer.RampEvent -= DoubleRamp;
		EventServer.FallEvent -= Falling;
		EventServer.LandEvent -= Landing;
		EventServer.ResetDropInAnimation -= ResetDropInAnimation;
		EventServer.ResetMovingForwardAnimation -= ResetMovingForwardAnimation;
		EventServer.LowDeathEvent -= LowDeath;
		EventServer.BoulderDeathEvent -= BoulderDeath;
		EventServer.HighDeathEvent -= HighDeath;
		EventServer.DeathFallEvent -= DeathFall;
		EventServer.ContinueEvent -= HandleContinue;
		EventServer.AnimalMountStartEvent -= HandleAnimalMountStartEvent;
		EventServer.AnimalMountFinishEvent -= HandleAnimalMountFinishEvent;
		// Also removes the dismount handler that HandleAnimalMountStartEvent attaches, for when
		// the object is disabled while mounted. Removing a handler that is not attached has no
		// effect.
		EventServer.AnimalDismountStartEvent -= HandleAnimalDismountStartEvent;
		EventServer.DestroyPowerUpAnimalEvent -= HandleDestroyPowerUpAnimalEvent;
	}

	private void HandleContinue()
	{
		// Continue replays an activated drop-in, which first resets every parameter and plays
		// DropIn_Idle.
		DropIn(true);
	}

	private void HandleFTEIntroEvent()
	{
		GameObject eagleObject = GameLogic.GetInstance().initialFloor.eagle;
		Transform eagle = eagleObject.transform;
		Transform player = GameLogic.GetInstance().player.transform;
		
		fullDetail.SetActive(true);
		animator.speed = 1;
		
		if (lodAnimator == null)
		{
			lodAnimator = lowPoly01.GetComponent<Animator>();
		}
		lodAnimator.speed = 1;
		
		Vector3 playerPos = player.localPosition;
		// The player is raised 5 units and the eagle is put at the same point, so both start the
		// flight together.
		player.localPosition = playerPos + Vector3.up * 5;
		eagle.localPosition = player.localPosition;
		// After 0.05 s the sequence shows the eagle and starts both drop-in states. Player and
		// eagle then travel together over 3 s from 10 units behind to their current spots (From
		// with relative true). Both move 1 more unit over 3 s, then the eagle alone flies 2.5
		// units further with OutQuad easing.
		Sequence eagleAnimation = DOTween.Sequence(); 
		eagleAnimation.AppendInterval(0.05F);
		eagleAnimation.AppendCallback(() =>
			{
				eagleObject.SetActive(true);
				eagleObject.GetComponent<Animator>().Play("Drop-In", -1, 0.0F);
				animator.Play("EagleDropIn_Start", -1, 0.0F);
			}
		);
		eagleAnimation.Append(player.DOLocalMove(Vector3.forward * -10.0F, 3.0F).SetEase(Ease.Linear).From(true));
		eagleAnimation.Join(eagle.DOLocalMove(Vector3.forward * -10.0F, 3.0F).SetEase(Ease.Linear).From(true));
		eagleAnimation.Append(player.DOLocalMove(Vector3.forward, 3.0F).SetEase(Ease.Linear).SetRelative());
		eagleAnimation.Join(eagle.DOLocalMove(Vector3.forward, 3.0F).SetEase(Ease.Linear).SetRelative());
		eagleAnimation.Append(eagle.transform.DOLocalMove(Vector3.forward * 2.5F, 3.0F).SetEase(Ease.OutQuad).SetRelative());
		eagleAnimation.Play();
	}
	
	private void DropIn(bool activate)
	{
		// With true, the animations are reset and DropIn_Idle plays before BeginDropIn is set.
		// With false, the speeds are restored and the bool is cleared.
		if (activate) 
		{
			ResetDropInAnimation();
		}
		
		animator.speed = 1;
		
		if (lodAnimator == null)
		{
			lodAnimator = lowPoly01.GetComponent<Animator>();
		}
		lodAnimator.speed = 1;
		
		fullDetail.SetActive(true);
		animator.SetBool("BeginDropIn", activate);
	}
	
	private void EagleDropIn(bool activate)
	{
		Transform eagleDropInTransform = GameLogic.GetInstance().initialFloor.eagle.transform;
		// The eagle moves 5 units forward over 1 s and is deactivated when the tween completes.
		// The character's trigger is set right away, not after the tween.
		eagleDropInTransform.DOLocalMoveZ(5.0F, 1.0F)
			.SetEase(Ease.InSine)
			.SetRelative()
			.OnComplete(() =>
			{
				eagleDropInTransform.gameObject.SetActive(false);
			}
		);

		animator.SetTrigger("FinishEagleDropInTrigger");
	}

	/// <summary>
	/// Buffalo is checked first, then eagle, then wolf. For example, "ChangeLeft" while riding the
	/// wolf gives "ChangeLeftWolf", and with no riding state the prefix comes back unchanged.
	/// </summary>
	private string GetMoveParameterString(string prefix)
	{
		StringBuilder parameterBuilder = new StringBuilder(prefix);
		if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideBuffaloPW)))
		{
			parameterBuilder.Append("Buffalo");
		}
		else if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateFlyingPW)))
		{
			parameterBuilder.Append("Eagle");
		}
		else if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideWolfPW)))
		{
			parameterBuilder.Append("Wolf");
		}
		return parameterBuilder.ToString();
	}

	void MoveLeft(bool activate) 
	{
		if (!isOfferingAGiftToSpirit)
		{
			// When a lateral move is already active, a new press clears BeginToRight and plays the
			// change state directly, leaving BeginToLeft unchanged. The nested call passes false,
			// so it only clears a bool and does not recurse again.
			if (activate && (animator.GetBool("BeginToRight") || animator.GetBool("BeginToLeft")))
			{
				this.MoveRight(false);
				animator.Play(GetMoveParameterString("ChangeLeft"));
			}
			else
			{
				animator.SetBool("BeginToLeft", activate);
			}
		}
	}
	
	void MoveRight(bool activate)
	{
		if (!isOfferingAGiftToSpirit)
		{
			// Mirror of MoveLeft. For example, pressing right while BeginToLeft is set clears it
			// and plays "ChangeRight" plus the riding suffix.
			if (activate && (animator.GetBool("BeginToLeft") || animator.GetBool("BeginToRight")))
			{
				this.MoveLeft(false);
				animator.Play(GetMoveParameterString("ChangeRight"));
			}
			else
			{
				animator.SetBool("BeginToRight", activate);
			}
		}
	}
	
	private void MoveUp(bool activate)
	{
		if (!isOfferingAGiftToSpirit && isRidingFlyingAnimal)
		{
			// Same switching pattern as the lateral moves, using the MovingUp and MovingDown
			// bools.
			if (activate && (animator.GetBool("MovingDown") || animator.GetBool("MovingUp")))
			{
				this.MoveDown(false);
				animator.Play(GetMoveParameterString("ChangeUp"));
			}
			else
			{
				animator.SetBool("MovingUp", activate);
			}
		}
	}

	private void MoveDown(bool activate)
	{
		if (!isOfferingAGiftToSpirit && isRidingFlyingAnimal)
		{
			if (activate && (animator.GetBool("MovingUp") || animator.GetBool("MovingDown")))
			{
				this.MoveUp(false);
				animator.Play(GetMoveParameterString("ChangeDown"));
			}
			else
			{
				animator.SetBool("MovingDown", activate);
			}
		}
	}
	
	void Jump()
	{
		if(!isOfferingAGiftToSpirit && !isMounting)
		{
			ResetAllAnimations();
			
			if(GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideWolfPW)))
			{
				animator.SetTrigger("BeginJumpingTrigger");
			}
			else
			{
				// The integer Random.Range excludes its upper bound, so this picks JumpVariation0,
				// 1 or 2. Riding the wolf uses a trigger instead and plays no jump sound.
				int jumpVar = UnityEngine.Random.Range(0, 3);
				string animationName = string.Format("JumpVariation{0}", jumpVar);
				animator.Play(animationName);
				AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Jump);
			}
		}
	}

	void SpiritJumping(StateGiftToSpirit.SpiritJumpPhase phase)
	{
		// JUMP and LANDING bracket the offering by setting and clearing the block flag. The phases
		// between them only fire triggers.
		switch (phase)
		{
			case StateGiftToSpirit.SpiritJumpPhase.JUMP:
				this.isOfferingAGiftToSpirit = true;
				animator.SetTrigger("SpiritJump");
				break;
			case StateGiftToSpirit.SpiritJumpPhase.ARRIVAL:
				animator.SetTrigger("SpiritArrival");
				break;
			case StateGiftToSpirit.SpiritJumpPhase.CRYSTAL_RECEIVE:
				animator.SetTrigger("CrystalAccept");
				break;
			case StateGiftToSpirit.SpiritJumpPhase.OFFERING:
				animator.SetTrigger("SpiritOffering");
				break;
			case StateGiftToSpirit.SpiritJumpPhase.LANDING:
				animator.SetTrigger("FlyingEnd");
				this.isOfferingAGiftToSpirit = false;
				break;
		}
	}

	void DoubleRamp(bool activate)
	{
		// Only activation does anything. A false call is ignored.
		if (activate)
		{
			ResetAllAnimations();
			animator.Play("QuarterPipeJump");
		}
	}
		
	void Grinding(bool activate)
	{
		if (activate)
		{
			AudioManager.Instance.PlayLoop(AudioManager.Loop.SFX_Grind);
			// Each branch clears the opposite trigger so that one left pending does not fire.
			// Ending plays GrindEnd directly rather than setting EndGrindTrigger.
			animator.ResetTrigger("EndGrindTrigger");
			animator.SetTrigger("BeginGrindTrigger");
		}
		else
		{
			AudioManager.Instance.StopLoop(AudioManager.Loop.SFX_Grind);
			animator.ResetTrigger("BeginGrindTrigger");
			animator.Play("GrindEnd");
		}
	}

	void Falling(bool activate)
	{
		animator.SetBool("BeginFalling", activate);
	}
	
	void Landing(bool activate)
	{
		if (activate)
		{
			AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Land);
			animator.SetTrigger("BeginLandingTrigger");
		}
		else
		{
			animator.ResetTrigger("BeginLandingTrigger");
		}
	}

	void Crouching(bool activate)
	{
		if(!isOfferingAGiftToSpirit && !isMounting && activate)
		{
			ResetAllAnimations();

			if(GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideWolfPW)))
			{
				animator.SetTrigger("BeginCrouchingTrigger");
			}
			else
			{
				AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Duck);
				// Starting at normalized time 0 makes a repeated crouch restart the clip.
				animator.Play("Crouch", -1, 0.0F);
			}
		}
	}

	void BeginSuperJumping()
	{
		ResetAllAnimations();
		animator.Play("SuperJump", -1, 0.0F);
		// Speed is scaled so a player speed of 25 gives normal rate and 50 gives double. It stays
		// until EndSuperJumping or ChangeTime(1) resets it.
		animator.speed = GameLogic.GetInstance().playerInfo.speed / 25.0F;
		AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Jump);
	}

	void BeginSuperJumpingTrick()
	{
		ResetAllAnimations();
		animator.Play("SecretTrick", -1, 0.0F);
		animator.speed = GameLogic.GetInstance().playerInfo.speed / 25.0F;
	}

	void MoveRightSuperJump(bool activate)
	{
		animator.SetBool("BeginToRightSuperJump", activate);
		// The bool is set first. If the opposite bool is on, it is cleared by a call with false,
		// which only sets a bool. Otherwise the change state plays on layer 2 from 25 % of its
		// length.
		if (activate && animator.GetBool("BeginToLeftSuperJump"))
		{
			this.MoveLeftSuperJump(false);
		}
		else if (activate && animator.GetBool("BeginToRightSuperJump"))
		{
			animator.Play("ChangeRightSuperJump", 2, 0.25F);
		}
	}

	void MoveLeftSuperJump(bool activate)
	{
		animator.SetBool("BeginToLeftSuperJump", activate);
		if (activate && animator.GetBool("BeginToRightSuperJump"))
		{
			this.MoveRightSuperJump(false);
		}
		else if (activate && animator.GetBool("BeginToLeftSuperJump"))
		{
			animator.Play("ChangeLeftSuperJump", 2, 0.25F);
		}
	}

	void InAirSuperJumping(bool activate)
	{
		animator.SetBool("HalfSuperJump", activate);
	}

	void EndSuperJumping()
	{
		animator.SetTrigger("EndSuperJumpTrigger");
		animator.speed = 1;
	}

	void BeginBirdJumping(bool activate)
	{
		// Pending jump, crouch and landing triggers are cleared so they cannot fire after the bird
		// jump. The bool argument is not used.
		animator.ResetTrigger("BeginCrouchingTrigger");
		animator.ResetTrigger("BeginJumpingTrigger");
		animator.ResetTrigger("BeginLandingTrigger");
		animator.SetTrigger("BeginBirdJumpTrigger");
	}
	
	void EndBirdJumping(bool activate)
	{
		animator.SetBool("EndBirdJump", activate);
	}
	
	void ResetDropInAnimation()
	{
		// Clearing isMounting here means a reset during a mount re-enables jumping and crouching.
		this.isMounting = false;
		ResetAllAnimations();
		if (animator != null) 
		{
			animator.Play("DropIn_Idle");
		}
	}

	void ResetMovingForwardAnimation()
	{
		ResetAllAnimations();
		animator.Play("JumpFall");
	}

	void ResetAllAnimations()
	{
		// Showing the full model again undoes the swap made by swapLODCharacter after a death.
		fullDetail.SetActive(true);
		if (animator != null)		// avoids error when game quits
		{
			animator.SetBool("BeginDropIn", false);
			animator.SetBool("BeginToLeft", false);
			animator.SetBool("BeginToRight", false);
			animator.ResetTrigger("BeginJumpingTrigger");
			animator.SetBool("BeginFalling", false);
			animator.ResetTrigger("BeginLandingTrigger");
			animator.ResetTrigger("BeginCrouchingTrigger");
			animator.SetBool("BeginToLeftSuperJump", false);
			animator.SetBool("BeginToRightSuperJump", false);
			animator.ResetTrigger("BeginSuperJumpTrigger");
			animator.ResetTrigger("CrashHigh");
			animator.ResetTrigger("CrashLow");
			animator.SetBool("HalfSuperJump", false);
			animator.ResetTrigger("EndSuperJumpTrigger");
			animator.ResetTrigger("BeginBirdJumpTrigger");
			animator.SetBool("EndBirdJump", false);
			animator.ResetTrigger("BeginGrindTrigger");
			animator.ResetTrigger("EndGrindTrigger");
			animator.SetBool("MovingUp", false);
			animator.SetBool("MovingDown", false);
		}
	}

	void HighDeath()
	{
		// The times are: delay before slowdown, slowdown length, wait before the LOD swap, and
		// wait after the explosion. Here FinishCrashing fires after 0 + 0.8 + 0.2 + 0.03 + 2.5 =
		// 3.53 s.
		runDeathSequence("CrashHigh", new float[]{0F, 0.8F, 0.2F, 2.5F}, true, Ease.OutQuad);
	}

	void LowDeath()
	{
		runDeathSequence("CrashLow", new float[]{0F, 1.1F, 0.0F, 2.0F}, true, Ease.OutSine);
	}

	void BoulderDeath()
	{
		runDeathSequence("CrashBoulder", new float[]{0F, 0.0F, 0.0F, 2.0F}, true, Ease.OutSine);
	}

	void DeathFall() 
	{
		// Water now has a unique death fall.
		if (GameLogic.GetInstance().playerInfo.isOverWater)
		{
			runDeathSequence("DeathFall", new float[]{0.0F, 0.5F, 0.5F, 2.5F}, false, Ease.InSine);
		}
		else
		{
			runDeathSequence("DeathFall", new float[] {1.0F, 1.0F, 0.5F, 1.0F}, false, Ease.InSine);
		}
	}

	private void runDeathSequence(string name, float[] times, bool playSound, Ease slowDownEase)
	{
		// Traced with LowDeath: the animators slow to 0 over 1.1 s, the swap happens at 1.1 s
		// because explodeTime is 0, the explosion at 1.13 s, and FinishCrashing at 3.13 s.
		float animationDelay = times[0];
		float slowDownTime = times[1];
		float explodeTime = times[2];
		float slowDownExplodeTime = times[3];
		float endTime = explodeTime * (1.0F - 0.50F * (explodeTime / slowDownTime)); // Damping calculation
		
		ResetAllAnimations();

		if (playSound)
		{
			AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Crash);
		}

		// The boulder crash's LoD animation is incomplete and results in it never setting it's own speed... making it freeze till erroring
		// out when it tries to spawn debris.
		if(name != "CrashBoulder")
		{
			animator.SetTrigger(name);
		}
		// DeathFall drives the LOD animator by trigger. Other crashes, except the boulder, play
		// the named state on layer 0 from its start.
		if (name == "DeathFall")
		{
			lodAnimator.SetTrigger(name);
		}
		else if (name != "CrashBoulder")
		{
			lodAnimator.Play(name, 0, 0.0F);
		}
		
		Sequence deathSequence = DOTween.Sequence().AppendInterval(animationDelay); 
		deathSequence.Append(DOTween.To(() => animator.speed, x => animator.speed = x, 0.0F, slowDownTime).SetEase(slowDownEase));
		// Inserting at animationDelay runs the LOD slowdown alongside the main slowdown rather
		// than after it.
		deathSequence.Insert(animationDelay, DOTween.To(() => lodAnimator.speed, x => lodAnimator.speed = x, 0.0F, slowDownTime).SetEase(slowDownEase));
		deathSequence.AppendInterval(explodeTime);		// Calculate the Time when the scale is the smallest aka explosion initiation
		deathSequence.AppendCallback(swapLODCharacter);
		deathSequence.AppendInterval (0.03F);
		deathSequence.AppendCallback(DelayedExplosion);	// An extra 33 ms is added to prevent the player from skipping the explosion when pressing jump.
		deathSequence.AppendInterval(slowDownExplodeTime);
		deathSequence.Play();

		// Equals the sequence's total length, so FinishCrashing is raised as the sequence ends.
		float endSequenceDelay = animationDelay + slowDownTime + explodeTime + 0.03F + slowDownExplodeTime;
		StartCoroutine(FinishCrashing(endSequenceDelay));
	}

	private IEnumerator FinishCrashing(float delay)
	{
		yield return new WaitForSeconds(delay);
		EventServer.FinishCrashing();
		yield return null;
	}	
	
	private class Float
	{
		public float value;
		public Float(float v)
		{
			value = v;
		}
	}

	private void swapLODCharacter()
	{
		// The low-poly model and its exploder become visible while the full-detail model is
		// hidden, so the explosion acts on the low-poly mesh.
		lowPoly01.SetActive(true);
		fullDetail.SetActive(false);
		
		MeshExploder meshExploder = lowPoly01.GetComponent<LODManager>().meshExploder;
		meshExploder.gameObject.SetActive(true);
		
	}

	private void DelayedExplosion()
	{
		AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Shatter);
		MeshExploder meshExploder = lowPoly01.GetComponent<LODManager>().meshExploder;		
		// The exploder's object is deactivated right after Explode is called on it.
		meshExploder.Explode(false);
		meshExploder.gameObject.SetActive(false);
	}

	private void HandleAnimalMountStartEvent(AnimalSpirit animalSpirit, EventServer.MountType mountType)
	{
		isMounting = true;

		if (animalSpirit == AnimalSpirit.EAGLE)
		{
			isRidingFlyingAnimal = true;
		}

		ResetAllAnimations();
		// For example, WOLF builds "wolf_mount_<type>_start", with the mount type's name
		// lowercased.
		StringBuilder mountAnimationBuilder = new StringBuilder(animalSpirit.ToString().ToLower());
		mountAnimationBuilder.Append("_mount_");
		mountAnimationBuilder.Append(mountType.ToString().ToLower());
		mountAnimationBuilder.Append("_start");
		animator.Play(mountAnimationBuilder.ToString());

		// Attached once per mount. AnimalDismountStart removes it, so each mount handles at most
		// one dismount event.
		EventServer.AnimalDismountStartEvent += HandleAnimalDismountStartEvent; 
	}

	private void HandleAnimalMountFinishEvent(AnimalSpirit animalSpirit, EventServer.MountType mountType)
	{
		isMounting = false;
	}

	private void HandleDestroyPowerUpAnimalEvent(AnimalSpirit animalSpirit)
	{
		// A destroyed power-up animal starts the dismount state halfway through, at normalized
		// time 0.5, instead of from its beginning.
		AnimalDismountStart(animalSpirit, 0.5f);
	}
	
	private void HandleAnimalDismountStartEvent(AnimalSpirit animalSpirit)
	{
		AnimalDismountStart(animalSpirit);
	}

	private void AnimalDismountStart(AnimalSpirit animalSpirit, float normalizedTime = 0.0F)
	{
	
		// Removed first, so a dismount reached through the destroy path also stops a later
		// dismount event from playing it again.
		EventServer.AnimalDismountStartEvent -= HandleAnimalDismountStartEvent; 
	
		StringBuilder dismountAnimationBuilder = new StringBuilder(animalSpirit.ToString().ToLower());
		dismountAnimationBuilder.Append("_dismount");
		animator.Play(dismountAnimationBuilder.ToString(), -1, normalizedTime);

		// Each animal reports that its riding phase has ended. Only the eagle also clears the
		// flying flag that gates up and down movement.
		switch (animalSpirit)
		{
			case AnimalSpirit.BUFFALO:
				EventServer.DuringBuffalo(false);
				break;
			case AnimalSpirit.EAGLE:
				EventServer.DuringEagle(false);
				isRidingFlyingAnimal = false;
				break;
			case AnimalSpirit.WOLF:
				EventServer.DuringWolf(false);
				break;
		}
	}

	private void EagleDrop()
	{
		
	}

	public void ResetTime()
	{}
}
