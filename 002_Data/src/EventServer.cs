/*
 * Acts as one static publish/subscribe point for the game. A producer calls a static method here,
 * which checks whether the matching event has any subscriber and, if so, invokes that multicast
 * delegate with the arguments unchanged. Ordinary listeners attach with += and -=. Missions
 * instead go through RegisterEvent and UnRegisterEvent, which map a name string onto one event
 * field and add or remove the mission's OnEvent overload that fits that field's delegate type. All
 * state lives in the static delegate fields, shared by every caller for the life of the app
 * domain, so each registration must be undone with the same name string.
 */
using System;
using UnityEngine;

/// <summary>
/// Being static, every subscription is held in a static field, so a subscribed object stays
/// referenced and keeps receiving calls until it unsubscribes, even after whatever created it has
/// gone away.
/// </summary>
public static class EventServer
{
	/// <summary>
	/// Used for paired states such as crouching, falling or a power-up being active. Every raiser
	/// below passes the flag through untouched, so what true and false mean is decided by the
	/// caller and its subscribers.
	/// </summary>
	public delegate void BoolEvent (bool activate);

	/// <summary>
	/// Takes a full Collision, while CollisionHandler below carries only two vectors; the two
	/// delegate types are not interchangeable.
	/// </summary>
	public delegate void ExitCollisionHandler (Collision other);

	/// <summary>
	/// Carries only the contact normal and point, not the collision object, so subscribers cannot
	/// tell from this call what was hit.
	/// </summary>
	public delegate void CollisionHandler (Vector3 normal, Vector3 point);

	public delegate void TriggerHandler (Collider other);

	/// <summary>
	/// The anchor type comes from CharacterScript, so this delegate and the ReduceCapsuleCollider
	/// event depend on that nested type keeping its name.
	/// </summary>
	public delegate void CapsuleColliderEvent (CharacterScript.ColliderAnchor anchorPoint);

	public delegate void SimpleEvent ();

	public delegate void FloatEvent (float f);

	public delegate void EnvironmentColorEvent (EnvironmentColorType colorType);

	public delegate void BoolFloatEvent (bool b, float f);

	public delegate void BuyGObjectEvent (AnimalSpirit spirit);

	/// <summary>
	/// The flag comes first and the item id second. ItemPurchased forwards both as given, so a
	/// failed purchase still reports its id.
	/// </summary>
	public delegate void PurchaseEvent (bool succedd, string itemId);

	public delegate void IntEvent (int i);

	public delegate void StringEvent (string s);

	/// <summary>
	/// The phase type is nested in StateGiftToSpirit, and SpiritJump passes it on without checking
	/// it.
	/// </summary>
	public delegate void SpiritEvent (StateGiftToSpirit.SpiritJumpPhase phase);

	/// <summary>
	/// Land sits beside the four directions as one more value. AnimalMove forwards whichever value
	/// it is given, with no mapping or check.
	/// </summary>
	public enum MovementType
	{
		Left,
		Right,
		Up,
		Down,
		Land
	}

	/// <summary>
	/// The values get integers 0 to 3 in declaration order. Any code that stores or compares them
	/// as numbers depends on that order, so new phases belong at the end.
	/// </summary>
	public enum EagleDropInPhase
	{
		DismountStart,
		DismountSwitch,
		HoverStart,
		DropIn
	}

	/// <summary>
	/// None is last, with value 5. AnimalMountFinish always sends None, so finish subscribers never
	/// learn which side the mount used.
	/// </summary>
	public enum MountType
	{
		Top,
		Bottom,
		Rear,
		Left,
		Right,
		None
	}

	/// <summary>
	/// Shared by both AnimalMountStartEvent and AnimalMountFinishEvent. Only the start raiser
	/// passes a real mount type.
	/// </summary>
	public delegate void AnimalMountEvent (AnimalSpirit animalSpirit, MountType mountType);

	public delegate void AnimalDismountEvent (AnimalSpirit animalSpirit);

	public delegate void AnimalMovementEvent (MovementType movementType);

	/// <summary>
	/// Takes a MovingPowerUp rather than an AnimalSpirit, unlike the other mount and dismount
	/// delegates.
	/// </summary>
	public delegate void AnimalMountedEvent (MovingPowerUp movingPowerUp);

	public delegate void GameStateEvent (GameLogic.GameState state);

	public delegate void PowerUpEvent (PowerUpType powerUp);

	public delegate void PowerUpAnimalDestroyEvent (AnimalSpirit powerUp);

	public delegate void EagleDropInPhaseEvent (EagleDropInPhase animationPhase);

	public delegate void CameraPositionEvent (CameraPositionType positionType);

	public delegate void UIBackgroundEvent (UIBackgroundType bgType);

	/// <summary>
	/// These are field-like events. Inside this class they can be read and assigned like fields,
	/// which the null checks in the raisers and the Combine and Remove assignments in RegisterEvent
	/// rely on. Code outside the class can only use += and -=.
	/// </summary>
	public static event SimpleEvent AllDataLoadedEvent;

	public static event SimpleEvent StartupCompleteEvent;

	public static event SimpleEvent FTEIntroEvent;

	public static event SimpleEvent FTEIntroReadyEvent;

	public static event EagleDropInPhaseEvent EagleDropInAnimationEvent;

	public static event SimpleEvent StartGameEvent;

	public static event SimpleEvent RestartGameEvent;

	public static event SimpleEvent ContinueEvent;

	/// <summary>
	/// Raised by ReduceCollider. IncreaseCapsuleCollider, raised by IncreaseCollider, carries no
	/// anchor.
	/// </summary>
	public static event CapsuleColliderEvent ReduceCapsuleCollider;

	public static event SimpleEvent IncreaseCapsuleCollider;

	public static event SimpleEvent WalkingOnDropIn;

	public static event SimpleEvent DropInCameraEvent;

	/// <summary>
	/// Raised by InitializeMovementState, not by a method of a similar name.
	/// </summary>
	public static event SimpleEvent ResetDropInAnimation;

	/// <summary>
	/// Raised by ResetPlayerMovement.
	/// </summary>
	public static event SimpleEvent ResetMovingForwardAnimation;

	public static event SimpleEvent NormalUpCollision;

	public static event SimpleEvent NormalDownCollision;

	public static event SimpleEvent NormalRightCollision;

	public static event SimpleEvent NormalLeftCollision;

	/// <summary>
	/// DeathStateInitEvent, DeathEvent and PlayerDiedEvent each have their own raiser. Nothing here
	/// orders them, so their order is the callers' choice.
	/// </summary>
	public static event SimpleEvent DeathStateInitEvent;

	public static event SimpleEvent DeathEvent;

	/// <summary>
	/// Raised by FinishCrashing.
	/// </summary>
	public static event SimpleEvent PlayerDiedEvent;

	/// <summary>
	/// BoulderDeathEvent, LowDeathEvent and HighDeathEvent are raised by BoulderCrashing,
	/// LowCrashing and HighCrashing respectively.
	/// </summary>
	public static event SimpleEvent BoulderDeathEvent;

	public static event SimpleEvent LowDeathEvent;

	public static event SimpleEvent HighDeathEvent;

	public static event SimpleEvent DeathFallEvent;

	public static event SimpleEvent CrystalCollectedEvent;

	public static event SimpleEvent MysteryBoxCollectedEvent;

	public static event SimpleEvent ShieldCollectedEvent;

	public static event SimpleEvent FinishedSkySegmentEvent;

	public static event SimpleEvent ReduceTimeInMenusEvent;

	public static event SimpleEvent GiftToSpiritEvent;

	public static event SimpleEvent BucketFillingUpEvent;

	public static event SimpleEvent BucketFilledEvent;

	public static event SimpleEvent JumpEvent;

	public static event SimpleEvent JumpLeftLaneEvent;

	public static event SimpleEvent JumpMiddleLaneEvent;

	public static event SimpleEvent JumpRightLaneEvent;

	public static event SimpleEvent BeginSuperJumpEvent;

	public static event SimpleEvent BeginSuperJumpTrickEvent;

	public static event SimpleEvent EndSuperJumpEvent;

	public static event SimpleEvent SpiritCrystalEvent;

	public static event SimpleEvent SpiritOfferingEvent;

	public static event SimpleEvent DestroyShieldEvent;

	/// <summary>
	/// Raised by ItemPurchased; the On prefix here does not mark a handler.
	/// </summary>
	public static event PurchaseEvent OnItemPurchasedEvent;

	/// <summary>
	/// GameStateChanged forwards whatever state value it receives. It keeps no previous state, so
	/// raising the same state twice notifies subscribers twice.
	/// </summary>
	public static event GameStateEvent GameStateChangeEvent;

	public static event SimpleEvent ExitApplicationEvent;

	public static event SimpleEvent EnterApplicationEvent;

	public static event SimpleEvent BuySeedForSpiritEvent;

	public static event SimpleEvent GrownSeedEvent;

	public static event SimpleEvent BuyStarterSaleEvent;

	public static event SimpleEvent MissionCompletedEvent;

	public static event SimpleEvent RewardClaimedEvent;

	public static event CollisionHandler CollisionEvent;

	public static event TriggerHandler TriggerEvent;

	public static event BoolEvent BeginBirdJumpEvent;

	public static event BoolEvent EndBirdJumpEvent;

	public static event BoolEvent CrouchEvent;

	public static event BoolEvent DropInEvent;

	public static event BoolEvent EagleDropInEvent;

	public static event BoolEvent FallEvent;

	public static event BoolEvent GrindEvent;

	public static event BoolEvent LandEvent;

	public static event BoolEvent MoveLeftEvent;

	public static event BoolEvent MoveRightEvent;

	public static event BoolEvent MoveUpEvent;

	public static event BoolEvent MoveDownEvent;

	public static event BoolEvent InAirSuperJumpEvent;

	public static event BoolEvent RampEvent;

	public static event BoolEvent EagleEvent;

	public static event BoolEvent BuffaloEvent;

	public static event BoolEvent WolfEvent;

	public static event BoolEvent ShieldEvent;

	public static event BoolEvent SlowTimeEvent;

	public static event BoolEvent CoinMagnetEvent;

	public static event BoolEvent CoinMultiplierEvent;

	public static event BoolEvent SuperStartEvent;

	/// <summary>
	/// Raised by SpecialEvent.
	/// </summary>
	public static event BoolEvent SpecialActionEvent;

	public static event BoolEvent StartDoubleSegmentTriggerEvent;

	public static event BoolEvent StartDoubleHighSegmentTriggerEvent;

	/// <summary>
	/// Raised by ChangeCameraDown, which passes its flag straight through.
	/// </summary>
	public static event BoolEvent ChangeCameraEvent;

	public static event BoolEvent MoveRightSuperJumpEvent;

	public static event BoolEvent MoveLeftSuperJumpEvent;

	public static event BoolEvent PauseEvent;

	public static event BoolEvent RewardedVideoEvent;

	public static event BoolEvent InterstitialAdEvent;

	public static event SimpleEvent MenuSubmitEvent;

	/// <summary>
	/// Separate from PowerUpExecuteEvent. Powerup takes no argument, while ExecutePowerUp sends the
	/// PowerUpType, and missions can register only for this parameterless one.
	/// </summary>
	public static event SimpleEvent PowerupEvent;

	public static event SimpleEvent ReincarnateEvent;

	public static event SimpleEvent CrashEvent;

	public static event FloatEvent ChangeTimeEvent;

	public static event FloatEvent DistanceEvent;

	public static event FloatEvent GrindingDistanceEvent;

	public static event BoolFloatEvent DistanceWithoutJumpEvent;

	public static event BoolFloatEvent DistanceWithoutDuckEvent;

	public static event BoolFloatEvent DistanceWithoutPowerUpEvent;

	public static event IntEvent CoinCollectedEvent;

	public static event IntEvent BuffaloCurrencyEvent;

	public static event IntEvent EagleCurrencyEvent;

	public static event IntEvent WolfCurrencyEvent;

	public static event StringEvent QuestAcceptedEvent;

	public static event StringEvent QuestCompletedEvent;

	public static event SpiritEvent SpiritJumpEvent;

	public static event UIBackgroundEvent UIBackgroundChangeEvent;

	public static event UIBackgroundEvent UIBackgroundDisableEvent;

	public static event BoolFloatEvent DistanceWithoutCoinsEvent;

	public static event AnimalMountEvent AnimalMountStartEvent;

	public static event AnimalMountEvent AnimalMountFinishEvent;

	public static event AnimalDismountEvent AnimalDismountStartEvent;

	public static event AnimalDismountEvent AnimalDismountFinishEvent;

	public static event AnimalMovementEvent AnimalMoveEvent;

	public static event AnimalMountedEvent AnimalHasBeenMountedEvent;

	public static event SimpleEvent EnableCharacterControllerEvent;

	public static event PowerUpEvent PowerUpExecuteEvent;

	public static event PowerUpAnimalDestroyEvent DestroyPowerUpAnimalEvent;

	/// <summary>
	/// Raised by SetCamerPosition.
	/// </summary>
	public static event CameraPositionEvent ResetCameraPosition;

	public static event SimpleEvent OnEndAllStates;

	/// <summary>
	/// Shows the pattern every raiser in this class follows. The null check is needed because
	/// invoking a delegate with no subscribers throws NullReferenceException. With subscribers,
	/// each handler runs at once on the caller's thread, in the order it was added. If one throws,
	/// the later ones are skipped and the exception reaches the caller.
	/// </summary>
	public static void EndAllStates()
	{
		if (OnEndAllStates != null)
		{
			OnEndAllStates();
		}
	}

	/// <summary>
	/// Passes both the spirit and the mount type to AnimalMountStartEvent subscribers.
	/// </summary>
	public static void AnimalMountStart(AnimalSpirit animalSpirit, MountType mountType)
	{
		if (AnimalMountStartEvent != null)
		{
			AnimalMountStartEvent(animalSpirit, mountType);
		}
	}

	/// <summary>
	/// Takes no mount type and always sends MountType.None, so a start with Left followed by this
	/// finish reaches subscribers as Left and then None.
	/// </summary>
	public static void AnimalMountFinish(AnimalSpirit animalSpirit)
	{
		if (AnimalMountFinishEvent != null)
		{
			AnimalMountFinishEvent(animalSpirit, MountType.None);
		}
	}

	public static void AnimalMove(MovementType movementType)
	{
		if (AnimalMoveEvent != null)
		{
			AnimalMoveEvent(movementType);
		}
	}

	/// <summary>
	/// The argument is the MovingPowerUp; a null reference is forwarded just like any other value.
	/// </summary>
	public static void AnimalHasBeenMounted(MovingPowerUp movingPowerUp)
	{
		if (AnimalHasBeenMountedEvent != null)
		{
			AnimalHasBeenMountedEvent(movingPowerUp);
		}
	}

	public static void AnimalDismountStart(AnimalSpirit animalSpirit)
	{
		if (AnimalDismountStartEvent != null)
		{
			AnimalDismountStartEvent(animalSpirit);
		}
	}

	public static void AnimalDismountFinish(AnimalSpirit animalSpirit)
	{
		if (AnimalDismountFinishEvent != null)
		{
			AnimalDismountFinishEvent(animalSpirit);
		}
	}

	public static void SpiritJump(StateGiftToSpirit.SpiritJumpPhase phase)
	{
		if (SpiritJumpEvent != null)
		{
			SpiritJumpEvent(phase);
		}
	}

	public static void SpiritCrystal()
	{
		if (SpiritCrystalEvent != null)
		{
			SpiritCrystalEvent();
		}
	}

	public static void SpiritOffering()
	{
		if (SpiritOfferingEvent != null)
		{
			SpiritOfferingEvent();
		}
	}

	public static void DestroyShield()
	{
		if (DestroyShieldEvent != null)
		{
			DestroyShieldEvent();
		}
	}

	/// <summary>
	/// Sends the specific PowerUpType to PowerUpExecuteEvent. It does not also raise PowerupEvent,
	/// so missions counting power-ups are reached only through Powerup.
	/// </summary>
	public static void ExecutePowerUp(PowerUpType powerUp)
	{
		if (PowerUpExecuteEvent != null)
		{
			PowerUpExecuteEvent(powerUp);
		}
	}

	/// <summary>
	/// DestroyPowerUpAnimalEvent receives the AnimalSpirit itself. Whatever each subscriber does
	/// with it happens synchronously, before this method returns.
	/// </summary>
	public static void DestroyPowerUpAnimal(AnimalSpirit animalSpirit)
	{
		if (DestroyPowerUpAnimalEvent != null)
		{
			DestroyPowerUpAnimalEvent(animalSpirit);
		}
	}

	/// <summary>
	/// Despite the name, this raises ChangeCameraEvent with the caller's flag, so it can report
	/// either direction.
	/// </summary>
	public static void ChangeCameraDown(bool active)
	{
		if (ChangeCameraEvent != null)
		{
			ChangeCameraEvent(active);
		}
	}

	/// <summary>
	/// SlowTimeEvent is also reachable by missions under the name "SlowTimeEvent", so both ordinary
	/// subscribers and missions receive this flag.
	/// </summary>
	public static void SlowTime(bool active)
	{
		if (SlowTimeEvent != null)
		{
			SlowTimeEvent(active);
		}
	}

	public static void OnExitApplication()
	{
		if (ExitApplicationEvent != null)
		{
			ExitApplicationEvent();
		}
	}

	public static void OnEnterApplication()
	{
		if (EnterApplicationEvent != null)
		{
			EnterApplicationEvent();
		}
	}

	public static void BucketFillingUp()
	{
		if (BucketFillingUpEvent != null)
		{
			BucketFillingUpEvent();
		}
	}

	public static void BucketFilled()
	{
		if (BucketFilledEvent != null)
		{
			BucketFilledEvent();
		}
	}

	public static void GrownSeed()
	{
		if (GrownSeedEvent != null)
		{
			GrownSeedEvent();
		}
	}

	public static void BuyStarterSale()
	{
		if (BuyStarterSaleEvent != null)
		{
			BuyStarterSaleEvent();
		}
	}

	public static void BuySeed()
	{
		if (BuySeedForSpiritEvent != null)
		{
			BuySeedForSpiritEvent();
		}
	}

	/// <summary>
	/// Forwards the float as given. A mission registered under "DistanceEvent" receives it through
	/// its OnEvent(float) overload, so the value's units are whatever the caller sends.
	/// </summary>
	public static void Distance(float distance)
	{
		if (DistanceEvent != null)
		{
			DistanceEvent(distance);
		}
	}

	/// <summary>
	/// The flag and the distance arrive as one call, so a subscriber always sees them together
	/// rather than as two separate events.
	/// </summary>
	public static void DistanceWithoutCoins(bool active, float distance)
	{
		if (DistanceWithoutCoinsEvent != null)
		{
			DistanceWithoutCoinsEvent(active, distance);
		}
	}

	/// <summary>
	/// Missions subscribe to this event with the string "GrindDistanceEvent", not with the field's
	/// own name.
	/// </summary>
	public static void GrindingDistance(float distance)
	{
		if (GrindingDistanceEvent != null)
		{
			GrindingDistanceEvent(distance);
		}
	}

	/// <summary>
	/// DistanceWithoutJumpEvent, DistanceWithoutDuckEvent and DistanceWithoutPowerUpEvent all share
	/// this (bool, float) shape, and missions reach them through OnEvent(bool, float).
	/// </summary>
	public static void DistanceWithoutJump(bool active, float distance)
	{
		if (DistanceWithoutJumpEvent != null)
		{
			DistanceWithoutJumpEvent(active, distance);
		}
	}

	public static void DistanceWithoutDuck(bool active, float distance)
	{
		if (DistanceWithoutDuckEvent != null)
		{
			DistanceWithoutDuckEvent(active, distance);
		}
	}

	/// <summary>
	/// Raises the parameterless PowerupEvent, the one missions can register for under
	/// "PowerupEvent".
	/// </summary>
	public static void Powerup()
	{
		if (PowerupEvent != null)
		{
			PowerupEvent();
		}
	}

	public static void DistanceWithoutPowerUp(bool active, float distance)
	{
		if (DistanceWithoutPowerUpEvent != null)
		{
			DistanceWithoutPowerUpEvent(active, distance);
		}
	}

	/// <summary>
	/// The three animal currency raisers pass the int as given, so zero or negative amounts reach
	/// subscribers unchanged.
	/// </summary>
	public static void BuffaloCurrency(int coins)
	{
		if (BuffaloCurrencyEvent != null)
		{
			BuffaloCurrencyEvent(coins);
		}
	}

	public static void EagleCurrency(int coins)
	{
		if (EagleCurrencyEvent != null)
		{
			EagleCurrencyEvent(coins);
		}
	}

	public static void WolfCurrency(int coins)
	{
		if (WolfCurrencyEvent != null)
		{
			WolfCurrencyEvent(coins);
		}
	}

	/// <summary>
	/// The id string is forwarded untouched, including null or empty values.
	/// </summary>
	public static void QuestAccepted(string questId)
	{
		if (QuestAcceptedEvent != null)
		{
			QuestAcceptedEvent(questId);
		}
	}

	/// <summary>
	/// Takes a parameter named questData rather than an id, but it is forwarded to
	/// QuestCompletedEvent untouched in the same way.
	/// </summary>
	public static void QuestCompleted(string questData)
	{
		if (QuestCompletedEvent != null)
		{
			QuestCompletedEvent(questData);
		}
	}

	public static void MenuSubmit()
	{
		if (MenuSubmitEvent != null)
		{
			MenuSubmitEvent();
		}
	}

	public static void Reincarnate()
	{
		if (ReincarnateEvent != null)
		{
			ReincarnateEvent();
		}
	}

	public static void Crash()
	{
		if (CrashEvent != null)
		{
			CrashEvent();
		}
	}

	public static void ReduceTimeInMenus()
	{
		if (ReduceTimeInMenusEvent != null)
		{
			ReduceTimeInMenusEvent();
		}
	}

	public static void FinishSkySegment()
	{
		if (FinishedSkySegmentEvent != null)
		{
			FinishedSkySegmentEvent();
		}
	}

	public static void CrystalCollected()
	{
		if (CrystalCollectedEvent != null)
		{
			CrystalCollectedEvent();
		}
	}

	public static void EnableCharacterController()
	{
		if (EnableCharacterControllerEvent != null)
		{
			EnableCharacterControllerEvent();
		}
	}

	public static void MysteryBoxCollected()
	{
		if (MysteryBoxCollectedEvent != null)
		{
			MysteryBoxCollectedEvent();
		}
	}

	public static void ShieldCollected()
	{
		if (ShieldCollectedEvent != null)
		{
			ShieldCollectedEvent();
		}
	}

	/// <summary>
	/// The amount goes to CoinCollectedEvent and to any mission registered under
	/// "CoinCollectedEvent" through OnEvent(int).
	/// </summary>
	public static void CoinCollected(int coins)
	{
		if (CoinCollectedEvent != null)
		{
			CoinCollectedEvent(coins);
		}
	}

	public static void GiftToSpirit()
	{
		if (GiftToSpiritEvent != null)
		{
			GiftToSpiritEvent();
		}
	}

	public static void MissionCompleted()
	{
		if (MissionCompletedEvent != null)
		{
			MissionCompletedEvent();
		}
	}

	/// <summary>
	/// Raises RewardClaimedEvent; the method name has a letter missing, and callers must use it as
	/// spelled.
	/// </summary>
	public static void RewardCaimed()
	{
		if (RewardClaimedEvent != null)
		{
			RewardClaimedEvent();
		}
	}

	/// <summary>
	/// UIBackgroundChangeEvent and UIBackgroundDisableEvent share one delegate type but are
	/// separate lists, so a handler added to one is not called by the other.
	/// </summary>
	public static void UIBackgroundChange(UIBackgroundType bgType)
	{
		if (UIBackgroundChangeEvent != null)
		{
			UIBackgroundChangeEvent(bgType);
		}
	}

	public static void UIBackgroundDisable(UIBackgroundType bgType)
	{
		if (UIBackgroundDisableEvent != null)
		{
			UIBackgroundDisableEvent(bgType);
		}
	}

	/// <summary>
	/// The During raisers below pass their flag to the matching power-up or animal event. Most of
	/// those events can also be joined by missions through RegisterEvent.
	/// </summary>
	public static void DuringSuperStart(bool active)
	{
		if (SuperStartEvent != null)
		{
			SuperStartEvent(active);
		}
	}

	public static void DuringCoinMagnet(bool active)
	{
		if (CoinMagnetEvent != null)
		{
			CoinMagnetEvent(active);
		}
	}

	public static void DuringCoinMultiplier(bool active)
	{
		if (CoinMultiplierEvent != null)
		{
			CoinMultiplierEvent(active);
		}
	}

	public static void DuringShield(bool active)
	{
		if (ShieldEvent != null)
		{
			ShieldEvent(active);
		}
	}

	public static void DuringEagle(bool active)
	{
		if (EagleEvent != null)
		{
			EagleEvent(active);
		}
	}

	public static void DuringBuffalo(bool active)
	{
		if (BuffaloEvent != null)
		{
			BuffaloEvent(active);
		}
	}

	public static void DuringWolf(bool active)
	{
		if (WolfEvent != null)
		{
			WolfEvent(active);
		}
	}

	/// <summary>
	/// Forwards the float to ChangeTimeEvent unchanged. Nothing here clamps or checks the value.
	/// </summary>
	public static void ChangeTime(float f)
	{
		if (ChangeTimeEvent != null)
		{
			ChangeTimeEvent(f);
		}
	}

	/// <summary>
	/// Raises ResetDropInAnimation; the method name does not match the event it raises.
	/// </summary>
	public static void InitializeMovementState()
	{
		if (ResetDropInAnimation != null)
		{
			ResetDropInAnimation();
		}
	}

	/// <summary>
	/// Raises ResetCameraPosition with the given CameraPositionType.
	/// </summary>
	public static void SetCamerPosition(CameraPositionType positionType)
	{
		if (ResetCameraPosition != null)
		{
			ResetCameraPosition(positionType);
		}
	}

	public static void ResetPlayerMovement()
	{
		if (ResetMovingForwardAnimation != null)
		{
			ResetMovingForwardAnimation();
		}
	}

	/// <summary>
	/// Sends only the normal and the contact point. A subscriber that needs the other object has to
	/// use TriggerEvent or another source.
	/// </summary>
	public static void Collision(Vector3 normal, Vector3 point)
	{
		if (CollisionEvent != null)
		{
			CollisionEvent(normal, point);
		}
	}

	public static void Trigger(Collider other)
	{
		if (TriggerEvent != null)
		{
			TriggerEvent(other);
		}
	}

	/// <summary>
	/// The movement raisers that follow each map to one BoolEvent. Crouch, fall, grind, land, move
	/// left and move right are also open to missions under their event names.
	/// </summary>
	public static void Crouching(bool active)
	{
		if (CrouchEvent != null)
		{
			CrouchEvent(active);
		}
	}

	public static void Falling(bool active)
	{
		if (FallEvent != null)
		{
			FallEvent(active);
		}
	}

	public static void Grinding(bool active)
	{
		if (GrindEvent != null)
		{
			GrindEvent(active);
		}
	}

	/// <summary>
	/// Raises only JumpEvent. The lane-specific raisers below are separate calls, so a jump meant
	/// to count both ways needs both to be called.
	/// </summary>
	public static void Jumping()
	{
		if (JumpEvent != null)
		{
			JumpEvent();
		}
	}

	public static void JumpingLeftLane()
	{
		if (JumpLeftLaneEvent != null)
		{
			JumpLeftLaneEvent();
		}
	}

	public static void JumpingMiddleLane()
	{
		if (JumpMiddleLaneEvent != null)
		{
			JumpMiddleLaneEvent();
		}
	}

	public static void JumpingRightLane()
	{
		if (JumpRightLaneEvent != null)
		{
			JumpRightLaneEvent();
		}
	}

	/// <summary>
	/// PauseEvent gets the caller's flag. No pause state is kept here, so repeated calls with the
	/// same value notify again.
	/// </summary>
	public static void Pause(bool active)
	{
		if (PauseEvent != null)
		{
			PauseEvent(active);
		}
	}

	/// <summary>
	/// The success flag goes unchanged to RewardedVideoEvent; InterstitialAdEventFinished does the
	/// same for InterstitialAdEvent.
	/// </summary>
	public static void RewardedVideoFinished(bool success)
	{
		if (RewardedVideoEvent != null)
		{
			RewardedVideoEvent(success);
		}
	}

	public static void InterstitialAdEventFinished(bool success)
	{
		if (InterstitialAdEvent != null)
		{
			InterstitialAdEvent(success);
		}
	}

	/// <summary>
	/// MoveUpEvent and MoveDownEvent have no case in RegisterEvent, so missions cannot subscribe to
	/// them by name.
	/// </summary>
	public static void MovingUp(bool active)
	{
		if (MoveUpEvent != null)
		{
			MoveUpEvent(active);
		}
	}

	public static void MovingDown(bool active)
	{
		if (MoveDownEvent != null)
		{
			MoveDownEvent(active);
		}
	}

	public static void MovingRight(bool active)
	{
		if (MoveRightEvent != null)
		{
			MoveRightEvent(active);
		}
	}

	public static void MovingLeft(bool active)
	{
		if (MoveLeftEvent != null)
		{
			MoveLeftEvent(active);
		}
	}

	/// <summary>
	/// Both bird-jump raisers take a flag, even though begin and end are already separate events.
	/// </summary>
	public static void BeginingBirdJump(bool active)
	{
		if (BeginBirdJumpEvent != null)
		{
			BeginBirdJumpEvent(active);
		}
	}

	public static void EndingBirdJump(bool active)
	{
		if (EndBirdJumpEvent != null)
		{
			EndBirdJumpEvent(active);
		}
	}

	/// <summary>
	/// The three super-jump stages, begin, trick and end, are parameterless and can each be joined
	/// by missions. The in-air and sideways super-jump events carry a flag.
	/// </summary>
	public static void BeginingSuperJump()
	{
		if (BeginSuperJumpEvent != null)
		{
			BeginSuperJumpEvent();
		}
	}

	public static void BeginingSuperJumpTrick()
	{
		if (BeginSuperJumpTrickEvent != null)
		{
			BeginSuperJumpTrickEvent();
		}
	}

	public static void MoveRightSuperJump(bool active)
	{
		if (MoveRightSuperJumpEvent != null)
		{
			MoveRightSuperJumpEvent(active);
		}
	}

	public static void MoveLeftSuperJump(bool active)
	{
		if (MoveLeftSuperJumpEvent != null)
		{
			MoveLeftSuperJumpEvent(active);
		}
	}

	public static void EndingSuperJump()
	{
		if (EndSuperJumpEvent != null)
		{
			EndSuperJumpEvent();
		}
	}

	public static void DuringInAirSuperJump(bool active)
	{
		if (InAirSuperJumpEvent != null)
		{
			InAirSuperJumpEvent(active);
		}
	}

	public static void DuringRamp(bool active)
	{
		if (RampEvent != null)
		{
			RampEvent(active);
		}
	}

	public static void EagleDropIn(bool active)
	{
		if (EagleDropInEvent != null)
		{
			EagleDropInEvent(active);
		}
	}

	public static void DroppingIn(bool active)
	{
		if (DropInEvent != null)
		{
			DropInEvent(active);
		}
	}

	public static void Landing(bool active)
	{
		if (LandEvent != null)
		{
			LandEvent(active);
		}
	}

	/// <summary>
	/// Raises SpecialActionEvent, and the parameter is named activate rather than active.
	/// </summary>
	public static void SpecialEvent(bool activate)
	{
		if (SpecialActionEvent != null)
		{
			SpecialActionEvent(activate);
		}
	}

	/// <summary>
	/// The four normal-collision raisers take no vectors. Each one fires only its own directional
	/// event and does not raise CollisionEvent.
	/// </summary>
	public static void PlayerNormalUpCollision()
	{
		if (NormalUpCollision != null)
		{
			NormalUpCollision();
		}
	}

	public static void PlayerNormalDownCollision()
	{
		if (NormalDownCollision != null)
		{
			NormalDownCollision();
		}
	}

	public static void PlayerNormalRightCollision()
	{
		if (NormalRightCollision != null)
		{
			NormalRightCollision();
		}
	}

	public static void PlayerNormalLeftCollision()
	{
		if (NormalLeftCollision != null)
		{
			NormalLeftCollision();
		}
	}

	/// <summary>
	/// Forwards the CharacterScript.ColliderAnchor to ReduceCapsuleCollider subscribers.
	/// </summary>
	public static void ReduceCollider(CharacterScript.ColliderAnchor anchorPoint)
	{
		if (ReduceCapsuleCollider != null)
		{
			ReduceCapsuleCollider(anchorPoint);
		}
	}

	public static void IncreaseCollider()
	{
		if (IncreaseCapsuleCollider != null)
		{
			IncreaseCapsuleCollider();
		}
	}

	/// <summary>
	/// Raises WalkingOnDropIn.
	/// </summary>
	public static void DropInWalk()
	{
		if (WalkingOnDropIn != null)
		{
			WalkingOnDropIn();
		}
	}

	public static void DropInCamera()
	{
		if (DropInCameraEvent != null)
		{
			DropInCameraEvent();
		}
	}

	/// <summary>
	/// The startup raisers, AllDataLoaded, StartupComplete, FTEIntro and FTEIntroReady, run only
	/// the handlers attached at the moment of the call. A listener that subscribes afterward never
	/// sees an earlier raise.
	/// </summary>
	public static void AllDataLoaded()
	{
		if (AllDataLoadedEvent != null)
		{
			AllDataLoadedEvent();
		}
	}

	public static void StartupComplete()
	{
		if (StartupCompleteEvent != null)
		{
			StartupCompleteEvent();
		}
	}

	public static void FTEIntro()
	{
		if (FTEIntroEvent != null)
		{
			FTEIntroEvent();
		}
	}

	public static void FTEIntroReady()
	{
		if (FTEIntroReadyEvent != null)
		{
			FTEIntroReadyEvent();
		}
	}

	public static void EagleDropInAnimationPhase(EagleDropInPhase animationPhase)
	{
		if (EagleDropInAnimationEvent != null)
		{
			EagleDropInAnimationEvent(animationPhase);
		}
	}

	public static void StartGame()
	{
		if (StartGameEvent != null)
		{
			StartGameEvent();
		}
	}

	public static void RestartGame()
	{
		if (RestartGameEvent != null)
		{
			RestartGameEvent();
		}
	}

	public static void DeathStateInit()
	{
		if (DeathStateInitEvent != null)
		{
			DeathStateInitEvent();
		}
	}

	public static void Death()
	{
		if (DeathEvent != null)
		{
			DeathEvent();
		}
	}

	/// <summary>
	/// Raises HighDeathEvent.
	/// </summary>
	public static void HighCrashing()
	{
		if (HighDeathEvent != null)
		{
			HighDeathEvent();
		}
	}

	public static void LowCrashing()
	{
		if (LowDeathEvent != null)
		{
			LowDeathEvent();
		}
	}

	public static void BoulderCrashing()
	{
		if (BoulderDeathEvent != null)
		{
			BoulderDeathEvent();
		}
	}

	public static void DeathFall()
	{
		if (DeathFallEvent != null)
		{
			DeathFallEvent();
		}
	}

	/// <summary>
	/// Raises PlayerDiedEvent, not DeathEvent.
	/// </summary>
	public static void FinishCrashing()
	{
		if (PlayerDiedEvent != null)
		{
			PlayerDiedEvent();
		}
	}

	public static void Continue()
	{
		if (ContinueEvent != null)
		{
			ContinueEvent();
		}
	}

	/// <summary>
	/// The flag and item id are forwarded together to OnItemPurchasedEvent.
	/// </summary>
	public static void ItemPurchased(bool success, string itemId)
	{
		if (OnItemPurchasedEvent != null)
		{
			OnItemPurchasedEvent(success, itemId);
		}
	}

	public static void GameStateChanged(GameLogic.GameState state)
	{
		if (GameStateChangeEvent != null)
		{
			GameStateChangeEvent(state);
		}
	}

	public static void StartDoubleSegmentTrigger(bool active)
	{
		if (StartDoubleSegmentTriggerEvent != null)
		{
			StartDoubleSegmentTriggerEvent(active);
		}
	}

	public static void StartDoubleHighSegmentTrigger(bool active)
	{
		if (StartDoubleHighSegmentTriggerEvent != null)
		{
			StartDoubleHighSegmentTriggerEvent(active);
		}
	}

	/// <summary>
	/// Adds the OnEvent overload of the mission that matches the delegate type of the named field.
	/// For example, "CrouchEvent" binds OnEvent(bool), "JumpEvent" binds OnEvent(), and
	/// "DistanceWithoutJumpEvent" binds OnEvent(bool, float). Only the names listed below are
	/// accepted. Registering the same mission twice under one name adds it twice, so OnEvent then
	/// runs twice on every raise.
	/// </summary>
	public static void RegisterEvent(string eventName, GenericMission mission)
	{
		switch (eventName)
		{
		case "CrouchEvent":
			// Delegate.Combine appends the new delegate after the existing ones. When the field is
			// null it returns just the new delegate. The cast is needed because Combine returns
			// the base Delegate type.
			CrouchEvent = (BoolEvent)Delegate.Combine(CrouchEvent, new BoolEvent(mission.OnEvent));
			break;
		case "DropInEvent":
			DropInEvent = (BoolEvent)Delegate.Combine(DropInEvent, new BoolEvent(mission.OnEvent));
			break;
		case "FallEvent":
			FallEvent = (BoolEvent)Delegate.Combine(FallEvent, new BoolEvent(mission.OnEvent));
			break;
		case "GrindEvent":
			GrindEvent = (BoolEvent)Delegate.Combine(GrindEvent, new BoolEvent(mission.OnEvent));
			break;
		case "LandEvent":
			LandEvent = (BoolEvent)Delegate.Combine(LandEvent, new BoolEvent(mission.OnEvent));
			break;
		case "JumpEvent":
			// Casting through SimpleEvent makes the compiler pick the parameterless OnEvent
			// overload.
			JumpEvent = (SimpleEvent)Delegate.Combine(JumpEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "MoveLeftEvent":
			MoveLeftEvent = (BoolEvent)Delegate.Combine(MoveLeftEvent, new BoolEvent(mission.OnEvent));
			break;
		case "MoveRightEvent":
			MoveRightEvent = (BoolEvent)Delegate.Combine(MoveRightEvent, new BoolEvent(mission.OnEvent));
			break;
		case "BeginSuperJumpEvent":
			BeginSuperJumpEvent = (SimpleEvent)Delegate.Combine(BeginSuperJumpEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "BeginSuperJumpTrickEvent":
			BeginSuperJumpTrickEvent = (SimpleEvent)Delegate.Combine(BeginSuperJumpTrickEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "MoveRightSuperJumpEvent":
			MoveRightSuperJumpEvent = (BoolEvent)Delegate.Combine(MoveRightSuperJumpEvent, new BoolEvent(mission.OnEvent));
			break;
		case "MoveLeftSuperJumpEvent":
			MoveLeftSuperJumpEvent = (BoolEvent)Delegate.Combine(MoveLeftSuperJumpEvent, new BoolEvent(mission.OnEvent));
			break;
		case "InAirSuperJumpEvent":
			InAirSuperJumpEvent = (BoolEvent)Delegate.Combine(InAirSuperJumpEvent, new BoolEvent(mission.OnEvent));
			break;
		case "EndSuperJumpEvent":
			EndSuperJumpEvent = (SimpleEvent)Delegate.Combine(EndSuperJumpEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "RampEvent":
			RampEvent = (BoolEvent)Delegate.Combine(RampEvent, new BoolEvent(mission.OnEvent));
			break;
		case "EagleEvent":
			EagleEvent = (BoolEvent)Delegate.Combine(EagleEvent, new BoolEvent(mission.OnEvent));
			break;
		case "BuffaloEvent":
			BuffaloEvent = (BoolEvent)Delegate.Combine(BuffaloEvent, new BoolEvent(mission.OnEvent));
			break;
		case "ShieldEvent":
			ShieldEvent = (BoolEvent)Delegate.Combine(ShieldEvent, new BoolEvent(mission.OnEvent));
			break;
		case "CoinMagnetEvent":
			CoinMagnetEvent = (BoolEvent)Delegate.Combine(CoinMagnetEvent, new BoolEvent(mission.OnEvent));
			break;
		case "CoinMultiplierEvent":
			CoinMultiplierEvent = (BoolEvent)Delegate.Combine(CoinMultiplierEvent, new BoolEvent(mission.OnEvent));
			break;
		case "SuperStartEvent":
			SuperStartEvent = (BoolEvent)Delegate.Combine(SuperStartEvent, new BoolEvent(mission.OnEvent));
			break;
		case "DistanceEvent":
			// The FloatEvent constructor selects OnEvent(float).
			DistanceEvent = (FloatEvent)Delegate.Combine(DistanceEvent, new FloatEvent(mission.OnEvent));
			break;
		// The accepted string is "GrindDistanceEvent", but the field it changes is
		// GrindingDistanceEvent.
		case "GrindDistanceEvent":
			GrindingDistanceEvent = (FloatEvent)Delegate.Combine(GrindingDistanceEvent, new FloatEvent(mission.OnEvent));
			break;
		case "BuySeedForSpiritEvent":
			BuySeedForSpiritEvent = (SimpleEvent)Delegate.Combine(BuySeedForSpiritEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "GrownSeedEvent":
			GrownSeedEvent = (SimpleEvent)Delegate.Combine(GrownSeedEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "CoinCollectedEvent":
			// Coin and animal currency cases bind OnEvent(int).
			CoinCollectedEvent = (IntEvent)Delegate.Combine(CoinCollectedEvent, new IntEvent(mission.OnEvent));
			break;
		case "SlowTimeEvent":
			SlowTimeEvent = (BoolEvent)Delegate.Combine(SlowTimeEvent, new BoolEvent(mission.OnEvent));
			break;
		case "JumpLeftLaneEvent":
			JumpLeftLaneEvent = (SimpleEvent)Delegate.Combine(JumpLeftLaneEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "JumpMiddleLaneEvent":
			JumpMiddleLaneEvent = (SimpleEvent)Delegate.Combine(JumpMiddleLaneEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "JumpRightLaneEvent":
			JumpRightLaneEvent = (SimpleEvent)Delegate.Combine(JumpRightLaneEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "DistanceWithoutCoinsEvent":
			// The four distance-without cases bind OnEvent(bool, float).
			DistanceWithoutCoinsEvent = (BoolFloatEvent)Delegate.Combine(DistanceWithoutCoinsEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "DistanceWithoutJumpEvent":
			DistanceWithoutJumpEvent = (BoolFloatEvent)Delegate.Combine(DistanceWithoutJumpEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "DistanceWithoutDuckEvent":
			DistanceWithoutDuckEvent = (BoolFloatEvent)Delegate.Combine(DistanceWithoutDuckEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "PowerupEvent":
			PowerupEvent = (SimpleEvent)Delegate.Combine(PowerupEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "DistanceWithoutPowerUpEvent":
			DistanceWithoutPowerUpEvent = (BoolFloatEvent)Delegate.Combine(DistanceWithoutPowerUpEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "MysteryBoxCollectedEvent":
			MysteryBoxCollectedEvent = (SimpleEvent)Delegate.Combine(MysteryBoxCollectedEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "ShieldCollectedEvent":
			ShieldCollectedEvent = (SimpleEvent)Delegate.Combine(ShieldCollectedEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "BuffaloCurrencyEvent":
			BuffaloCurrencyEvent = (IntEvent)Delegate.Combine(BuffaloCurrencyEvent, new IntEvent(mission.OnEvent));
			break;
		case "EagleCurrencyEvent":
			EagleCurrencyEvent = (IntEvent)Delegate.Combine(EagleCurrencyEvent, new IntEvent(mission.OnEvent));
			break;
		// "WolfEvent" binds the bool overload, while "WolfCurrencyEvent" below binds the int
		// overload; the two are separate subscriptions.
		case "WolfEvent":
			WolfEvent = (BoolEvent)Delegate.Combine(WolfEvent, new BoolEvent(mission.OnEvent));
			break;
		case "WolfCurrencyEvent":
			WolfCurrencyEvent = (IntEvent)Delegate.Combine(WolfCurrencyEvent, new IntEvent(mission.OnEvent));
			break;
		case "ReincarnateEvent":
			ReincarnateEvent = (SimpleEvent)Delegate.Combine(ReincarnateEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "CrashEvent":
			CrashEvent = (SimpleEvent)Delegate.Combine(CrashEvent, new SimpleEvent(mission.OnEvent));
			break;
		// Reached by any name not listed, such as "MoveUpEvent" or "DeathEvent", and by a wrong
		// letter case, since the string switch compares exactly. Nothing is added and no exception
		// is thrown, so the mission just never receives that event.
		default:
			Debug.LogWarning("Incorrect event: " + eventName);
			break;
		}
	}

	/// <summary>
	/// Mirrors RegisterEvent case by case and is internal to the assembly. Remove matches by target
	/// and method, so the fresh delegate built here equals the one added earlier for the same
	/// mission. The last matching entry is removed. A mission registered twice needs two calls, and
	/// removing one that is not present leaves the field unchanged.
	/// </summary>
	internal static void UnRegisterEvent(string eventName, GenericMission mission)
	{
		switch (eventName)
		{
		case "CrouchEvent":
			// If this was the only subscriber, Remove returns null, and the raisers' null checks
			// then skip the call.
			CrouchEvent = (BoolEvent)Delegate.Remove(CrouchEvent, new BoolEvent(mission.OnEvent));
			break;
		case "DropInEvent":
			DropInEvent = (BoolEvent)Delegate.Remove(DropInEvent, new BoolEvent(mission.OnEvent));
			break;
		case "FallEvent":
			FallEvent = (BoolEvent)Delegate.Remove(FallEvent, new BoolEvent(mission.OnEvent));
			break;
		case "GrindEvent":
			GrindEvent = (BoolEvent)Delegate.Remove(GrindEvent, new BoolEvent(mission.OnEvent));
			break;
		case "LandEvent":
			LandEvent = (BoolEvent)Delegate.Remove(LandEvent, new BoolEvent(mission.OnEvent));
			break;
		case "JumpEvent":
			JumpEvent = (SimpleEvent)Delegate.Remove(JumpEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "MoveLeftEvent":
			MoveLeftEvent = (BoolEvent)Delegate.Remove(MoveLeftEvent, new BoolEvent(mission.OnEvent));
			break;
		case "MoveRightEvent":
			MoveRightEvent = (BoolEvent)Delegate.Remove(MoveRightEvent, new BoolEvent(mission.OnEvent));
			break;
		case "BeginSuperJumpEvent":
			BeginSuperJumpEvent = (SimpleEvent)Delegate.Remove(BeginSuperJumpEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "BeginSuperJumpTrickEvent":
			BeginSuperJumpTrickEvent = (SimpleEvent)Delegate.Remove(BeginSuperJumpTrickEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "MoveRightSuperJumpEvent":
			MoveRightSuperJumpEvent = (BoolEvent)Delegate.Remove(MoveRightSuperJumpEvent, new BoolEvent(mission.OnEvent));
			break;
		case "MoveLeftSuperJumpEvent":
			MoveLeftSuperJumpEvent = (BoolEvent)Delegate.Remove(MoveLeftSuperJumpEvent, new BoolEvent(mission.OnEvent));
			break;
		case "InAirSuperJumpEvent":
			InAirSuperJumpEvent = (BoolEvent)Delegate.Remove(InAirSuperJumpEvent, new BoolEvent(mission.OnEvent));
			break;
		case "EndSuperJumpEvent":
			EndSuperJumpEvent = (SimpleEvent)Delegate.Remove(EndSuperJumpEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "RampEvent":
			RampEvent = (BoolEvent)Delegate.Remove(RampEvent, new BoolEvent(mission.OnEvent));
			break;
		case "EagleEvent":
			EagleEvent = (BoolEvent)Delegate.Remove(EagleEvent, new BoolEvent(mission.OnEvent));
			break;
		case "BuffaloEvent":
			BuffaloEvent = (BoolEvent)Delegate.Remove(BuffaloEvent, new BoolEvent(mission.OnEvent));
			break;
		case "ShieldEvent":
			ShieldEvent = (BoolEvent)Delegate.Remove(ShieldEvent, new BoolEvent(mission.OnEvent));
			break;
		case "CoinMagnetEvent":
			CoinMagnetEvent = (BoolEvent)Delegate.Remove(CoinMagnetEvent, new BoolEvent(mission.OnEvent));
			break;
		case "CoinMultiplierEvent":
			CoinMultiplierEvent = (BoolEvent)Delegate.Remove(CoinMultiplierEvent, new BoolEvent(mission.OnEvent));
			break;
		case "SuperStartEvent":
			SuperStartEvent = (BoolEvent)Delegate.Remove(SuperStartEvent, new BoolEvent(mission.OnEvent));
			break;
		case "DistanceEvent":
			DistanceEvent = (FloatEvent)Delegate.Remove(DistanceEvent, new FloatEvent(mission.OnEvent));
			break;
		// Must use the same "GrindDistanceEvent" string as registration, or the default branch
		// runs and the mission stays subscribed.
		case "GrindDistanceEvent":
			GrindingDistanceEvent = (FloatEvent)Delegate.Remove(GrindingDistanceEvent, new FloatEvent(mission.OnEvent));
			break;
		case "BuySeedForSpiritEvent":
			BuySeedForSpiritEvent = (SimpleEvent)Delegate.Remove(BuySeedForSpiritEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "GrownSeedEvent":
			GrownSeedEvent = (SimpleEvent)Delegate.Remove(GrownSeedEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "CoinCollectedEvent":
			CoinCollectedEvent = (IntEvent)Delegate.Remove(CoinCollectedEvent, new IntEvent(mission.OnEvent));
			break;
		case "SlowTimeEvent":
			SlowTimeEvent = (BoolEvent)Delegate.Remove(SlowTimeEvent, new BoolEvent(mission.OnEvent));
			break;
		case "JumpLeftLaneEvent":
			JumpLeftLaneEvent = (SimpleEvent)Delegate.Remove(JumpLeftLaneEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "JumpMiddleLaneEvent":
			JumpMiddleLaneEvent = (SimpleEvent)Delegate.Remove(JumpMiddleLaneEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "JumpRightLaneEvent":
			JumpRightLaneEvent = (SimpleEvent)Delegate.Remove(JumpRightLaneEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "DistanceWithoutCoinsEvent":
			DistanceWithoutCoinsEvent = (BoolFloatEvent)Delegate.Remove(DistanceWithoutCoinsEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "DistanceWithoutJumpEvent":
			DistanceWithoutJumpEvent = (BoolFloatEvent)Delegate.Remove(DistanceWithoutJumpEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "DistanceWithoutDuckEvent":
			DistanceWithoutDuckEvent = (BoolFloatEvent)Delegate.Remove(DistanceWithoutDuckEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "PowerupEvent":
			PowerupEvent = (SimpleEvent)Delegate.Remove(PowerupEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "DistanceWithoutPowerUpEvent":
			DistanceWithoutPowerUpEvent = (BoolFloatEvent)Delegate.Remove(DistanceWithoutPowerUpEvent, new BoolFloatEvent(mission.OnEvent));
			break;
		case "MysteryBoxCollectedEvent":
			MysteryBoxCollectedEvent = (SimpleEvent)Delegate.Remove(MysteryBoxCollectedEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "ShieldCollectedEvent":
			ShieldCollectedEvent = (SimpleEvent)Delegate.Remove(ShieldCollectedEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "BuffaloCurrencyEvent":
			BuffaloCurrencyEvent = (IntEvent)Delegate.Remove(BuffaloCurrencyEvent, new IntEvent(mission.OnEvent));
			break;
		case "EagleCurrencyEvent":
			EagleCurrencyEvent = (IntEvent)Delegate.Remove(EagleCurrencyEvent, new IntEvent(mission.OnEvent));
			break;
		case "WolfEvent":
			WolfEvent = (BoolEvent)Delegate.Remove(WolfEvent, new BoolEvent(mission.OnEvent));
			break;
		case "WolfCurrencyEvent":
			WolfCurrencyEvent = (IntEvent)Delegate.Remove(WolfCurrencyEvent, new IntEvent(mission.OnEvent));
			break;
		case "ReincarnateEvent":
			ReincarnateEvent = (SimpleEvent)Delegate.Remove(ReincarnateEvent, new SimpleEvent(mission.OnEvent));
			break;
		case "CrashEvent":
			CrashEvent = (SimpleEvent)Delegate.Remove(CrashEvent, new SimpleEvent(mission.OnEvent));
			break;
		// Unknown names only log a warning, so a mission registered under a valid name but removed
		// under a misspelt one keeps receiving calls.
		default:
			Debug.LogWarning("Incorrect event: " + eventName);
			break;
		}
	}
}
