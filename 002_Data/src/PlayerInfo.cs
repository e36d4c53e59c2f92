/*
 * Holds one player's run state (lanes, level, distance, score, coins, deaths, cached swipes) and
 * turns swipes, power-up pickups and collisions into states sent to the StateMachine component on
 * GameLogic. Init must run first, because ResetPlayer uses the transform and components it binds.
 * StartGame then fetches the state machine, clears its states, sends a drop-in state and builds
 * the RunResult that setScore and PlayerDied write into. SetCrossedDistance adds distance and
 * recomputes the score, and SegmentFinished advances the segment count that drives the speed
 * curve. Die unregisters the coin handler; ResetPlayer and ReSpawnPlayer register it again, so
 * coins are not counted in between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfo
{
	/// <summary>
	/// Raised by CollectShield with the boxed int 1 as sender and an empty EventArgs.
	/// </summary>
	public event EventHandler ShieldCollected;

	/// <summary>
	/// Replaced by a fresh RunResult on every StartGame; setScore and PlayerDied write into it, so
	/// those need StartGame to have run.
	/// </summary>
	public RunResult runResult { get; set; }
	public bool IsSuperStart;

	protected Path m_currentLevel; //< Level that the player is at
	protected Path m_nextLevel;
	protected Path m_currentLane; //< Lane where the player is at
	protected Path m_nextLane;
	protected int m_segmentsFinished;
	protected float m_speedInHorizontal;

	public Transform m_trasform;

	protected Transform m_collectionPoint;
	protected GameObject m_currentSegment;
	protected int m_segmentCount;

	private bool m_isOverWater;
	private bool m_isDead;
	private int m_score;
	private int m_coins;
	private int m_timesDied;
	private float m_distance;
	private bool m_sideAvailable;
	private Vector3 m_initialPosition;
	private int m_reincarnateCount;
	private bool m_justUnlockedBuffalo;
	private bool m_justDied;
	private bool m_justBeatHighScore;


	private bool m_invincible;

	/// <summary>
	/// One enum serves both lanes and levels: LeftRail is -2, Down and Left are both -1, Center is
	/// 0, Right and Up are both 1, and RightRail is 2. So the check against Down in SwipeLeft is a
	/// check for the left lane.
	/// </summary>
	public enum Path
	{
		LeftRail = -2,
		Down = -1,
		Left = Down,
		Center,
		Right,
		Up = Right,
		RightRail,
	}

	#region Getters/Setters

	public bool isOverWater
	{
		get { return m_isOverWater; }
		set { m_isOverWater = value; }
	}

	public bool isDead
	{
		get { return m_isDead; }
	}

	public int score
	{
		get { return m_score; }
	}

	/// <summary>
	/// Keeps m_score and runResult.score equal; it is only reached from SetCrossedDistance, after
	/// StartGame has created runResult.
	/// </summary>
	private void setScore(int score)
	{
		m_score = score;
		runResult.score = m_score;
	}

	public int coins
	{
		get { return m_coins; }
	}

	public int timesDied
	{
		get { return m_timesDied; }
	}

	public float distance
	{
		get { return m_distance; }
	}

	public bool isGrindAvailable
	{
		set { m_sideAvailable = value; }
		get { return m_sideAvailable; }
	}

	public Vector3 initialPosition
	{
		get { return m_initialPosition; }
	}

	public int reincarnateCount
	{
		get { return m_reincarnateCount; }
		set { m_reincarnateCount = value; }
	}

	public bool justUnlockedBuffalo
	{
		get { return m_justUnlockedBuffalo; }
		set { m_justUnlockedBuffalo = value; }
	}

	public bool justDied
	{
		get { return m_justDied; }
		set { m_justDied = value; }
	}

	public bool justBeatHighScore
	{
		get { return m_justBeatHighScore; }
		set { m_justBeatHighScore = value; }
	}

	public Path currentLevel
	{
		get { return m_currentLevel; }
		set { m_currentLevel = value; }
	}

	public Path nextLevel
	{
		get { return m_nextLevel; }
		set { m_nextLevel = value; }
	}

	public Path currentLane
	{
		get { return m_currentLane; }
		set { m_currentLane = value; }
	}

	public Path nextLane
	{
		get { return m_nextLane; }
		set { m_nextLane = value; }
	}

	public int SegmentsFinished
	{
		get { return m_segmentsFinished; }
		set { m_segmentsFinished = value; }
	}

	public float speed
	{
		get { return m_speedInHorizontal; }
		set { m_speedInHorizontal = value; }
	}

	public Vector3 Position
	{
		get { return m_trasform.position; }
	}

	public Transform collectionPoint
	{
		get { return m_collectionPoint; }
	}

	public GameObject CurrentSegment
	{
		get { return m_currentSegment; }
		set { m_currentSegment = value; }
	}

	public int SegmentCount
	{
		get { return m_segmentCount; }
		set { m_segmentCount = value; }
	}

	public bool isInvincible
	{
		get { return m_invincible; }
		set { m_invincible = value; }
	}
	#endregion

	#region Load_on_GameStart
	/// <summary>
	/// Resolved from the singleton on each access instead of being stored in a field.
	/// </summary>
	private Constants m_constants
	{
		get { return Constants.GetInstance(); }
	}

	private MapManager m_mapManager
	{
		get { return MapManager.GetInstance(); }
	}
	#endregion


	/// <summary>
	/// Set when a swipe arrives while the same action is still running. The Swipe methods take an
	/// isCached argument so a repeated swipe can clear these flags without setting them again.
	/// </summary>
	private bool m_hasACachedJump;
	private bool m_hasACachedLeft;
	private bool m_hasACachedRight;
	private bool m_hasCachedCrouch;

	public bool HasACachedJump
	{
		get { return m_hasACachedJump; }
	}

	public bool HasACachedLeft
	{
		get { return m_hasACachedLeft; }
	}

	public bool HasACachedRight
	{
		get { return m_hasACachedRight; }
	}

	public bool HasACachedCrouch
	{
		get { return m_hasCachedCrouch; }
	}

	public CharacterScript characterScript
	{
		get { return m_characterScript; }
	}

	CharacterScript m_characterScript;
	CharacterController m_characterController;
	StateMachine m_stateMachine;
	SwapPlayerEquipment m_swapPlayerEquipment;
	HUDScreen m_hudScreen;

	private FTEManager m_fte;

	#region Local_Functions
	/// <summary>
	/// The transform, CharacterScript and CharacterController must be bound before ResetPlayer,
	/// which moves the transform and enables the controller. m_stateMachine stays null until
	/// StartGame.
	/// </summary>
	public void Init(GameObject parent, GameObject playerObject)
	{
		m_trasform = playerObject.transform;
		m_characterScript = playerObject.GetComponent<CharacterScript>();
		m_characterController = playerObject.GetComponent<CharacterController>();
		m_collectionPoint = m_trasform.FindChild("CoinMagnet");
		ResetPlayer();

		m_swapPlayerEquipment = playerObject.GetComponent<SwapPlayerEquipment>();
		m_swapPlayerEquipment.m_characterParent = m_characterScript.characterParent;
		m_swapPlayerEquipment.Init();

		m_characterScript.Init();
		m_fte = GameLogic.GetInstance().fte;
	}

	#region SwapCharacter/Skateboard
	/// <summary>
	/// The current skateboard is loaded again after the character model is swapped.
	/// </summary>
	public void ChangeCharacter(CharacterType type)
	{
		m_swapPlayerEquipment.ChangeCharacterModel(type);
		ReloadSkateboard();
	}

	public void ChangeSkateboard(CharacterType type)
	{
		m_swapPlayerEquipment.ChangeSkateboardModel(type);
	}

	public void ReloadCharacter()
	{
		m_swapPlayerEquipment.LoadCurrentCharacterModel();
	}

	public void ReloadSkateboard()
	{
		m_swapPlayerEquipment.LoadCurrentSkateboardModel();
	}
	#endregion SwapCharacter/Skateboard

	/// <summary>
	/// Returns at once until StartGame has fetched the state machine. Distance only accumulates
	/// while the FTE manager allows scoring and the player is past z 25, but the distance events
	/// are sent either way. The score casts the distance before multiplying, so a distance of 12.7
	/// with a multiplier of 2 gives 24.
	/// </summary>
	public void SetCrossedDistance(float distance)
	{
		if(!m_stateMachine)
		{
			return;
		}

		if(m_fte.CanScorePoints())
		{
			if(m_trasform.position.z > 25)
			{
				m_distance += distance;
			}
		}

		EventServer.Distance(distance);
		EventServer.DistanceWithoutCoins(true, distance);

		if(m_stateMachine.HasState(typeof(StateGrinding)))
		{
			EventServer.GrindingDistance(distance);
		}

		// Each call passes true and the distance when the named state is absent, and false and 0
		// when it is present. For example, while jumping, DistanceWithoutJump receives (false, 0).
		RegisterBoolFloatEvent(typeof(StateJumping), EventServer.DistanceWithoutJump, distance, true);
		RegisterBoolFloatEvent(typeof(StateCrouching), EventServer.DistanceWithoutDuck, distance, true);
		RegisterBoolFloatEvent(typeof(StatePW), EventServer.DistanceWithoutPowerUp, distance, true);

		GameDataManager gdm = GameLogic.GetInstance().GetComponent<GameDataManager>();

		setScore((int)m_distance * gdm.GetScoreMultiplier());

		newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().UpgradePoints(m_score);
	}

	/// <summary>
	/// Reads whether the state machine holds the state, flips that result when isInverse is set,
	/// and then sends the distance only when the result is true. The returned flag is not used by
	/// the callers shown here.
	/// </summary>
	private bool RegisterBoolFloatEvent(System.Type state, System.Action<bool, float> action, float distance, bool isInverse)
	{
		bool boolState = m_stateMachine.HasState(state);
		if(isInverse)
		{
			boolState = !boolState;
		}
		action(boolState, (boolState == true) ? distance : 0f);
		return boolState;
	}

	/// <summary>
	/// The first segment always counts. Later segments count only while the FTE manager allows
	/// speedups, so a held-back tutorial keeps the speed flat.
	/// </summary>
	public void SegmentFinished()
	{
		if(m_fte.CanSpeedup() || m_segmentsFinished == 0)
		{
			m_segmentsFinished++;
		}
		speed = playerSpeed();
	}

	public void PowerUp(PowerUpType type)
	{
		PowerUp(type, EventServer.MountType.None);
	}

	/// <summary>
	/// This is the pickup path, and EventServer.Powerup fires for every type. SLOWTIME and
	/// SUPER_START do nothing here; they are started through executePowerUp. SHIELD only adds one
	/// shield to the inventory.
	/// </summary>
	public void PowerUp(PowerUpType type, EventServer.MountType mountType)
	{
		EventServer.Powerup();

		switch(type)
		{
			case PowerUpType.INVINCIBLE:
				RideBuffalo(mountType);
				break;
			case PowerUpType.RIDE_IN_A_CART:
				RideCart();
				break; 
			case PowerUpType.COINMAGNET:
				CoinMagnet();
				break;
			case PowerUpType.COINS_MULTIPLIER:
				CoinsMultiplier();
				break;
			case PowerUpType.SHOOT_UP_AND_FLY:
				Fly(mountType);
				break;
			case PowerUpType.MAGIC_GLASS_BRIDGE:
				MagicGlassBridge();
				break;
			case PowerUpType.SLOWTIME:
				break;
			case PowerUpType.SHIELD:
				CollectShield();
				break;
			case PowerUpType.SUPER_START:
				break;
			case PowerUpType.HIGH_JUMP:
				RideWolf(mountType);
				break;
		}
	}

	/// <summary>
	/// Grants one unit of the super-start product and plays the pickup sound without starting the
	/// state.
	/// </summary>
	private void CollectSuperStart()
	{
		string id = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START);
		SIGManager.GetInstance().GetModule<SIInapPurchaseModule>().GiveProduct(id, 1);
		AudioManager.Instance.PlayOne(AudioManager.Clip.COLLECTABLE_CollectPowerUp);
	}

	private void SuperStart()
	{
		GameLogic.GetInstance().stateMachine.SendState<StateSuperStartPW>();
	}

	/// <summary>
	/// Adds one shield to the purchase module's inventory. Activation happens separately through
	/// executePowerUp and Shield.
	/// </summary>
	private void CollectShield()
	{
		string id = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
		SIGManager.GetInstance().GetModule<SIInapPurchaseModule>().GiveProduct(id, 1);
		ShieldCollected(1, new EventArgs());
		AudioManager.Instance.PlayOne(AudioManager.Clip.COLLECTABLE_CollectPowerUp);
	}

	private void Shield()
	{
		GameLogic.GetInstance().stateMachine.SendState<StateShieldPW>();
	}

	private void CollectSlowTime()
	{

	}

	private void SlowTime()
	{
		GameLogic.GetInstance().stateMachine.SendState<StateSlowTimePW>();
	}

	private void MagicGlassBridge()
	{
	}

	/// <summary>
	/// The mount type is handed to the flying state as its only argument.
	/// </summary>
	private void Fly(EventServer.MountType mountType)
	{
		GameLogic.GetInstance().stateMachine.SendState<StateFlyingPW>(new object[] { mountType });
	}

	private void CoinsMultiplier()
	{
		GameLogic.GetInstance().stateMachine.SendState<StateCoinMultiplier>();
		AudioManager.Instance.PlayOne(AudioManager.Clip.COLLECTABLE_CollectPowerUp);
	}

	private void CoinMagnet()
	{
		GameLogic.GetInstance().stateMachine.SendState<StateCoinMagnet>();
		AudioManager.Instance.PlayOne(AudioManager.Clip.COLLECTABLE_CollectPowerUp);
	}

	private void RideCart()
	{
	}

	private void RideBuffalo(EventServer.MountType mountType)
	{
		GameLogic.GetInstance().stateMachine.SendState<StateRideBuffaloPW>(new object[] { mountType });
	}

	private void RideWolf(EventServer.MountType mountType)
	{
		GameLogic.GetInstance().stateMachine.SendState<StateRideWolfPW>(new object[] { mountType });
	}

	/// <summary>
	/// Handler for EventServer.CoinCollectedEvent. It uses m_hudScreen, which StartGame fills in.
	/// </summary>
	private void CoinCollected(int coins)
	{
		m_coins += coins;
		m_hudScreen.UpgradeCoins(m_coins);
	}

	/// <summary>
	/// This is the activation path for stored items. COINS_MULTIPLIER is handled both here and in
	/// PowerUp.
	/// </summary>
	public void executePowerUp(PowerUpType type)
	{
		EventServer.ExecutePowerUp(type);

		switch(type)
		{
			case PowerUpType.SLOWTIME:
				SlowTime();
				break;
			case PowerUpType.SHIELD:
				Shield();
				break;
			case PowerUpType.SUPER_START:
				SuperStart();
				break;
			case PowerUpType.COINS_MULTIPLIER:
				CoinsMultiplier();
				break;
		}
	}

	/// <summary>
	/// Unsubscribing first keeps a single subscription when ResetPlayer and ReSpawnPlayer both
	/// register. A new delegate for the same method on this instance removes the earlier one.
	/// </summary>
	private void RegisterEvents()
	{
		UnRegisterEvents();
		EventServer.CoinCollectedEvent += new EventServer.IntEvent(CoinCollected);
	}


	private void UnRegisterEvents()
	{
		EventServer.CoinCollectedEvent -= new EventServer.IntEvent(CoinCollected);
	}
	#endregion


	#region Player_Movement_&_Actions
	/// <summary>
	/// When no XML exists or the eagle drop-in is forced, the eagle drop-in state is used;
	/// otherwise the plain drop-in state is used. RemoveAllStates runs first so that no state from
	/// the previous run survives.
	/// </summary>
	internal void StartGame()
	{
		isOverWater = false;
		justBeatHighScore = false;

		if(!m_stateMachine)
		{
			m_stateMachine = GameLogic.GetInstance().GetComponent<StateMachine>();
		}

		m_stateMachine.RemoveAllStates();
		if(!GameLogic.GetInstance().existXML || GameLogic.GetInstance().forceEagleDropIn)
		{
			m_stateMachine.SendState<StateEagleDropIn>();
		}
		else
		{
			m_stateMachine.SendState<StateDropIn>();
		}
		
		
		SetupRunResult();

		if(m_hudScreen == null)
		{
			m_hudScreen = newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>();
		}
	}

	public void StartBirdJump(BirdJump bird)
	{
		m_stateMachine.SendState<StateBirdJump>(new object[] { bird, 2f });
	}

	public void StartSuperJump()
	{
		m_stateMachine.SendState<StateSuperJump>();
	}

	public void StartDoubleRamp(Vector3 position)
	{
		m_stateMachine.SendState<StateOnDoubleRamp>(new object[] { position });
	}

	/// <summary>
	/// Clears the cached moves and puts both lanes on Center, so no queued swipe applies after the
	/// spirit jump.
	/// </summary>
	public void StartSpiritJump(Vector3 position)
	{
		m_stateMachine.SendState<StateGiftToSpirit>(new object[] { position });

		m_hasACachedJump = m_hasACachedLeft = m_hasACachedRight = false;

		m_nextLane = m_currentLane = Path.Center;
	}

	public void StartRamp()
	{
		m_stateMachine.SendState<StateOnRamp>();
	}

	/// <summary>
	/// Leaves a grind by jumping toward the track. From LeftRail the player moves right; from any
	/// other lane the player moves left.
	/// </summary>
	public void MoveAutomatically()
	{
		m_stateMachine.RemoveState(typeof(StateGrinding));
		m_stateMachine.SendState<StateJumping>();

		if(currentLane == PlayerInfo.Path.LeftRail)
		{
			m_stateMachine.SendState<StateMovingRight>();
		}
		else
		{
			m_stateMachine.SendState<StateMovingLeft>();
		}
	}

	/// <summary>
	/// Ignored while the eagle drop-in is forced. While grinding, any right swipe jumps off unless
	/// nextLane is already RightRail.
	/// </summary>
	public void SwipeRight(bool isCachedRight = false)
	{
		if(GameLogic.GetInstance().forceEagleDropIn)
		{
			return;
		}

		if(m_stateMachine.HasState(typeof(StateGrinding)))
		{
			if(nextLane != PlayerInfo.Path.RightRail)
			{
				MoveAutomatically();
				return;
			}
		}

		StateFlyingPW flyState = m_stateMachine.GetState<StateFlyingPW>();
		StateRideBuffaloPW buffaloState = m_stateMachine.GetState<StateRideBuffaloPW>();
		StateRideWolfPW wolfState = m_stateMachine.GetState<StateRideWolfPW>();
		StateMovingRight movRightState = m_stateMachine.GetState<StateMovingRight>();

		// True only when no flying, buffalo or wolf state exists.
		bool isInLane0 = (flyState == null && buffaloState == null && wolfState == null);
		bool isFlyingOrRiding = ((flyState != null && flyState.state == StateFlyingPW.StateFlyingState.FLYING) ||
								 (buffaloState != null && buffaloState.state == StatePW.RidingState.RIDING) || 
							 	 (wolfState != null && wolfState.state == StatePW.RidingState.RIDING));


		// A second right swipe during a right move is remembered. A new move starts only when no
		// right move is running and the player is either unmounted or in the main flying or riding
		// phase. For example, on a wolf in lane Right (1) no move is sent, so the wolf cannot pass
		// that lane. The cached left is always dropped.
		if(!isCachedRight && movRightState != null)
		{
			m_hasACachedRight = true;
		}
		else if(movRightState == null && (isInLane0 || isFlyingOrRiding))
		{
			m_hasACachedRight = false;

			if(wolfState == null
			   || (wolfState != null && currentLane != PlayerInfo.Path.Right))
			{
				m_stateMachine.SendState<StateMovingRight>();
			}
		}

		m_hasACachedLeft = false;
	}

	/// <summary>
	/// Mirrors SwipeRight. The wolf limit compares against Down, which has the same value as Left
	/// (-1).
	/// </summary>
	public void SwipeLeft(bool isCachedLeft = false)
	{
		if(GameLogic.GetInstance().forceEagleDropIn)
		{
			return;
		}

		if(m_stateMachine.HasState(typeof(StateGrinding)))
		{
			if(nextLane != PlayerInfo.Path.LeftRail)
			{
				MoveAutomatically();
				return;
			}
		}

		StateFlyingPW flyState = m_stateMachine.GetState<StateFlyingPW>();
		StateRideBuffaloPW buffaloState = m_stateMachine.GetState<StateRideBuffaloPW>();
		StateRideWolfPW wolfState = m_stateMachine.GetState<StateRideWolfPW>();
		StateMovingLeft movLeftState = m_stateMachine.GetState<StateMovingLeft>();

		bool isInLane0 = (flyState == null && buffaloState == null && wolfState == null);
		bool isFlyingOrRiding = ((flyState != null && flyState.state == StateFlyingPW.StateFlyingState.FLYING) ||
								 (buffaloState != null && buffaloState.state == StatePW.RidingState.RIDING) || 
							 	 (wolfState != null && wolfState.state == StatePW.RidingState.RIDING));

		if(!isCachedLeft && movLeftState != null)
		{
			m_hasACachedLeft = true;
		}
		else if(movLeftState == null && (isInLane0 || isFlyingOrRiding))
		{
			m_hasACachedLeft = false;

			if(wolfState == null
			   || (wolfState != null && currentLane != PlayerInfo.Path.Down))
			{
				m_stateMachine.SendState<StateMovingLeft>();
			}
		}
		m_hasACachedRight = false;
	}

	/// <summary>
	/// Ignored while riding the buffalo or during a forced eagle drop-in. Any flying sub-state
	/// other than the enum's zero value moves the player down. On the ground, a swipe while already
	/// crouching is cached and otherwise starts a crouch. In the air, the player is pushed down and
	/// also crouches unless riding the wolf.
	/// </summary>
	public void SwipeDown(bool isCachedCrouch = false)
	{
		if(m_stateMachine.HasState(typeof(StateRideBuffaloPW)) || GameLogic.GetInstance().forceEagleDropIn)
		{
			return;
		}

		StateFlyingPW state = m_stateMachine.GetState<StateFlyingPW>();

		bool isGrounded = m_stateMachine.HasState(typeof(StateGrounded));
		bool isCrouching = m_stateMachine.HasState(typeof(StateCrouching));

		if(state != null && state.state != default(StateFlyingPW.StateFlyingState))
		{
			m_stateMachine.SendState<StateMovingDown>();
		}
		else if(isGrounded && isCrouching)
		{
			m_hasCachedCrouch = true;
		}
		else if(isGrounded && !isCrouching)
		{
			m_hasCachedCrouch = false;
			m_stateMachine.SendState<StateCrouching>();
		}
		else
		{
			m_stateMachine.SendState<StateGoingDown>();

			if(!m_stateMachine.HasState(typeof(StateRideWolfPW)))
			{
				m_stateMachine.SendState<StateCrouching>();
			}
		}
	}

	/// <summary>
	/// The order of checks matters. Flying moves the player up, and dismounting a wolf ignores the
	/// swipe. A repeated swipe clears the cached jump once the player is grounded. A fresh swipe
	/// while falling is cached. During a super jump it registers the secret jump. Otherwise a
	/// grounded player jumps and drops any cached crouch.
	/// </summary>
	public void SwipeUp(bool isCachedJump = false)
	{

		if(m_stateMachine.HasState(typeof(StateRideBuffaloPW))  || GameLogic.GetInstance().forceEagleDropIn)
		{
			return;
		}

		StateFlyingPW state = m_stateMachine.GetState<StateFlyingPW>();

		if(state != null && state.state == StateFlyingPW.StateFlyingState.FLYING)
		{
			m_stateMachine.SendState<StateMovingUp>();
			return;
		}

		StateRideWolfPW wolfState = m_stateMachine.GetState<StateRideWolfPW>();

		if(wolfState != null && wolfState.state == StatePW.RidingState.DISMOUNTING)
		{
			return;
		}

		bool isGrounded = m_stateMachine.HasState(typeof(StateGrounded));

		StateSuperJump superJumpState = m_stateMachine.GetState<StateSuperJump>();

		if(isCachedJump && isGrounded)
		{
			m_hasACachedJump = false;
		}

		if(!isCachedJump && m_stateMachine.GetState<StateFalling>() != null)
		{
			m_hasACachedJump = true;
		}
		else if(!isCachedJump && superJumpState != null)
		{
			superJumpState.RegisterSecretJump();
		}
		else if(isGrounded)
		{
			m_hasCachedCrouch = false;
			m_stateMachine.SendState<StateJumping>();
		}
	}
	#endregion


	#region GamePlay_Situations
	/// <summary>
	/// Needs the bindings from Init. Because m_segmentsFinished is set to 0 before the speed is
	/// recomputed, the formula gives max - (max - start) * 1, which is the start speed, unless the
	/// debug loader is on.
	/// </summary>
	public void ResetPlayer()
	{
		m_hasACachedJump = m_hasACachedLeft = m_hasACachedRight = false;

		BlobShadowManager.Instance.Reset();

		m_initialPosition = GameLogic.GetInstance().initialFloorStartPosition;
		m_trasform.position = m_initialPosition;
		m_characterController.enabled = true;

		CurrentSegment = null;
		SegmentCount = 0;

		m_characterScript.Init();

		m_coins = 0;
		m_currentLane = m_nextLane = Path.Center;
		m_invincible = false;
		m_isDead = false;

		m_sideAvailable = false;
		m_timesDied = 0;
		m_score = 0;
		m_distance = 0;

		m_reincarnateCount = 0;
		m_segmentsFinished = 0;

		speed = playerSpeed();

		RegisterEvents();
	}

	/// <summary>
	/// Casts rays down from y 1.5 and x 0, stepping z by 6. It first walks backward until 10 hits
	/// in a row. After 10 misses in a row it restarts at the death z, walks forward and needs only
	/// 3 hits in a row. If it then misses 30 times in a row, it stops. The step is applied after
	/// the deciding ray, so the result lies one step past the last hit: starting at z 100 over
	/// solid floor, hits at 100 through 46 return z 40.
	/// </summary>
	private Vector3 GetRespawnPosition(Vector3 deadPosition)
	{
		int playerDeathTime = 0;
		int levelByResponseTime = 0;
		float deadPositionZ = 0;
		bool hasChangedDirection = false;

		bool foundGround = false;
		bool hadSwitchedLevels = false;

		int tries = 10;
		float step = 6f;
		deadPosition.y = 1.5f;
		deadPosition.x = 0;
		deadPositionZ = deadPosition.z;
		while(!foundGround && (!hadSwitchedLevels))
		{
			RaycastHit hit;
			if(Physics.Raycast(deadPosition, Vector3.down, out hit, 100f, LayerMask.GetMask("Floor")))
			{
				playerDeathTime = 0;
				levelByResponseTime++;

				hadSwitchedLevels = levelByResponseTime >= tries ? true : false;
			}
			else
			{
				levelByResponseTime = 0;
				playerDeathTime++;

				if(playerDeathTime == 10 && !hasChangedDirection)
				{
					hasChangedDirection = true;
					levelByResponseTime = 0;
					playerDeathTime = 0;

					deadPosition.z = deadPositionZ;

					tries = 3; //Number of times that we need to find the ground
				}
				else if(playerDeathTime == 30)
				{
					foundGround = true;
				}
			}

			if(hasChangedDirection)
			{
				deadPosition.z += step;
			}
			else
			{
				deadPosition.z -= step;
			}
		}

		return deadPosition;
	}

	/// <summary>
	/// Restarts forward motion and ground checks, then tells listeners to reset movement.
	/// </summary>
	public void ContinueGame()
	{
		m_stateMachine.SendState<StateMovingForward>();
		m_stateMachine.SendState<StateCheckGround>();

		EventServer.ResetPlayerMovement();
	}

	/// <summary>
	/// The player is marked dead and the dying state is sent only once the distance reaches 3 or
	/// scoring is disabled by the FTE manager. The cached moves, the crash event (skipped for
	/// holes) and the coin unregistering happen in every case.
	/// </summary>
	public void Die(HitableObstacles.ObstacleType obstacleType)
	{
		m_hasACachedJump = m_hasACachedLeft = m_hasACachedRight = false;

		if(m_distance >= 3 || !m_fte.CanScorePoints())
		{
			m_isDead = true;
			m_stateMachine.SendState<StateDying>(new object[] { obstacleType });
			BlobShadowManager.Instance.Death();
		}

		if(obstacleType != HitableObstacles.ObstacleType.HOLE)
		{
			EventServer.Crash();
		}

		UnRegisterEvents();
	}

	/// <summary>
	/// Three rays start one unit behind the player at heights 1.7, 0.5 and 0 and run forward for
	/// ShieldRadius on the Obstacle layer. The HashSet keeps an object hit by several rays from
	/// being removed twice. Breakable instances of RampNoFeet are kept.
	/// </summary>
	public void DestroyInFront()
	{
		Vector3 upFrontPointer = Position + (Vector3.up * 1.7f) - Vector3.forward;
		Vector3 downFrontPointer = Position + (Vector3.up * 0.5f) - Vector3.forward;
		Vector3 midFrontPointer = Position - Vector3.forward;

		var hitsUp = Physics.RaycastAll(upFrontPointer, Vector3.forward, m_constants.ShieldRadius, LayerMask.GetMask("Obstacle"));
		var hitsDown = Physics.RaycastAll(downFrontPointer, Vector3.forward, m_constants.ShieldRadius, LayerMask.GetMask("Obstacle"));
		var hitsMid = Physics.RaycastAll(midFrontPointer, Vector3.forward, m_constants.ShieldRadius, LayerMask.GetMask("Obstacle"));

		HashSet<GameObject> hitObjects = new HashSet<GameObject>();

		foreach(var h in hitsUp)
		{
			hitObjects.Add(h.collider.gameObject);
		}
		
		foreach(var h in hitsDown)
		{
			hitObjects.Add(h.collider.gameObject);
		}
		
		foreach(var h in hitsMid)
		{
			hitObjects.Add(h.collider.gameObject);
		}

		foreach(var hObj in hitObjects)
		{
			if(hObj.CompareTag("Breakable") && hObj.name != "RampNoFeet(Clone)")
			{
				var visibilityScript = hObj.GetComponent<Visibility>();
				if(visibilityScript != null)
				{
					visibilityScript.RemoveObject(true);
				}
				else
				{
					Debug.LogError("Breakable without Visibility class " + hObj.name, null);
				}
			}
		}
	}

	/// <summary>
	/// Removes every Breakable obstacle within the sphere through its Visibility component, except
	/// RampNoFeet instances.
	/// </summary>
	public void DestroyObjectsNearPlayer(Vector3 playerPosition, float distance)
	{
		var hits = Physics.OverlapSphere(playerPosition, distance, LayerMask.GetMask("Obstacle"));

		for(int i = 0; i < hits.Length; i++)
		{
			var obj = hits[i].gameObject;

			if(obj.CompareTag("Breakable") && obj.name != "RampNoFeet(Clone)")
			{
				var visibilityScript = obj.GetComponent<Visibility>();
				if(visibilityScript != null)
				{
					visibilityScript.RemoveObject(true);
				}
				else
				{
					Debug.LogError("Breakable without Visibility class " + obj.name, null);
				}
			}
		}
	}

	/// <summary>
	/// Centres on m_initialPosition rather than the current position. PlayerDied moves
	/// m_initialPosition to the death spot once the player is marked dead.
	/// </summary>
	public void DestroyObjectsNearPlayer()
	{
		DestroyObjectsNearPlayer(m_initialPosition, m_constants.ShieldRadius);
	}

	public void DestroyObjectsNearPlayer(Vector3 playerPosition)
	{
		DestroyObjectsNearPlayer(playerPosition, m_constants.ShieldRadius);
	}


	#region Respawn_Player
	/// <summary>
	/// When the FTE manager asks for a respawn, the player is moved back RespawnDistance along z
	/// and breakables within half that distance are cleared. For example, with a RespawnDistance of
	/// 20 at z 500, the player lands at z 480 and a radius of 10 is cleared. The lanes are then
	/// reset and the coin handler is registered again.
	/// </summary>
	public void ReSpawnPlayer()
	{
		if(m_fte.ShouldRespawn())
		{
			float distance = m_constants.RespawnDistance;
			m_initialPosition = m_trasform.position;
			m_initialPosition.z -= distance;
			m_trasform.position = m_initialPosition;

			DestroyObjectsNearPlayer(m_initialPosition, distance * 0.5f);
		}
		else
		{
			DestroyObjectsNearPlayer();
		}

		m_currentLane = m_nextLane = Path.Center;
		m_isDead = false;
		m_sideAvailable = false;

		BlobShadowManager.Instance.HandleRespawn();

		m_stateMachine.SendState<StateRespawn>();
		RegisterEvents();
	}

	/// <summary>
	/// reincarnateCount stores the count before this death, so the first death records 0 and then
	/// m_timesDied becomes 1. The death spot is kept only when Die had already marked the player
	/// dead.
	/// </summary>
	public void PlayerDied()
	{
		runResult.deathSegment = MapManager.currentSegment;
		runResult.segmentCount = SegmentCount;
		runResult.reincarnateCount = m_timesDied;
		if(m_isDead)
		{
			m_initialPosition = m_trasform.position;
		}
		m_timesDied++;
		m_isDead = true;
	}
	#endregion


	#region PowerUps
	/// <summary>
	/// Clears breakables within 20 units of the current position before the shield state is
	/// removed.
	/// </summary>
	internal void DestroyShield()
	{
		DestroyObjectsNearPlayer(Position, 20);
		CameraAnimation.Instance.Flash();

		m_stateMachine.RemoveState(typeof(StateShieldPW));
		EventServer.DestroyShield();
	}

	/// <summary>
	/// Each mount is checked separately, so one call can end the buffalo, wolf and flying states
	/// together.
	/// </summary>
	internal void DestroyPowerUpAnimal()
	{
		if(m_stateMachine.HasState(typeof(StateRideBuffaloPW)))
		{
			EventServer.DestroyPowerUpAnimal(AnimalSpirit.BUFFALO);
			m_stateMachine.RemoveState(typeof(StateRideBuffaloPW));
		}

		if(m_stateMachine.HasState(typeof(StateRideWolfPW)))
		{
			EventServer.DestroyPowerUpAnimal(AnimalSpirit.WOLF);
			m_stateMachine.RemoveState(typeof(StateRideWolfPW));
		}

		if(m_stateMachine.HasState(typeof(StateFlyingPW)))
		{
			EventServer.DestroyPowerUpAnimal(AnimalSpirit.EAGLE);
			m_stateMachine.RemoveState(typeof(StateFlyingPW));
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// The speed is max - (max - start) * 0.5^(segments / halfLife), with halfLife as a float so
	/// the division is not truncated. For example, with start 10, max 20 and halfLife 5: 5 segments
	/// give 15, 10 give 17.5, and the speed only approaches 20.
	/// </summary>
	private float playerSpeed()
	{
		float minSpeed = m_constants.PlayerStartSpeed;
		float assymptoticMaxSpeed = m_constants.PlayerAssymptoticMaxSpeed;

		float deltaSpeed = assymptoticMaxSpeed - minSpeed;	//variation in speed between the start and the end of the run
		float halfLifeDistanceToMaxSpead = m_constants.PlayerHalfLifeToMaxSpeed;

		float playerSpeed;	//base formula for speed to get to half way between starting speed and maximum speed

		if(DebugSegmentLoader.isEnabled)
		{
			playerSpeed = GetRandomPlayerSpeedBetweenLimits(MapManager.currentSegment.difficulty);
		}
		else
		{
			playerSpeed = assymptoticMaxSpeed - (deltaSpeed * Mathf.Pow(0.5f, m_segmentsFinished / halfLifeDistanceToMaxSpead));
		}

		return playerSpeed;
	}

	/// <summary>
	/// Uses the same curve one segment ahead without changing any state.
	/// </summary>
	public float nextSpeed()
	{
		float minSpeed = m_constants.PlayerStartSpeed;
		float assymptoticMaxSpeed = m_constants.PlayerAssymptoticMaxSpeed;
		float halfLifeDistanceToMaxSpead = m_constants.PlayerHalfLifeToMaxSpeed;

		float deltaSpeed = assymptoticMaxSpeed - minSpeed;  //variation in speed between the start and the end of the run

		return assymptoticMaxSpeed - deltaSpeed * Mathf.Pow(0.5f, (m_segmentsFinished + 1) / halfLifeDistanceToMaxSpead);
	}

	#region POWERUP_FUNCTIONS
	private void SetupRunResult()
	{
		runResult = new RunResult();

		runResult.playerInfo = this;
		runResult.mapManager = MapManager.GetInstance();
	}
	#endregion

	#region POWERUP_FUNCTIONS

	/// <summary>
	/// Difficulty below 4, from 4 to 7, and 8 or more maps to the tutorial-plus-easy, medium, and
	/// 30-past-medium segment ranges.
	/// </summary>
	public float GetRandomPlayerSpeedBetweenLimits(int difficulty)
	{
		int easyLim = m_constants.MaxTutorialSegments + m_constants.MaxEasySegments;
		int medLim = m_constants.MaxTutorialSegments + m_constants.MaxEasySegments + m_constants.MaxMediumSegments;

		float playerSpeed;

		if(difficulty < 4)
		{
			playerSpeed = GetSpeed(0, easyLim);
		}
		else if(difficulty < 8)
		{
			playerSpeed = GetSpeed(easyLim + 1, medLim);
		}
		else
		{
			playerSpeed = GetSpeed(medLim + 1, medLim + 30);
		}

		return playerSpeed;
	}

	/// <summary>
	/// Random.Range with int bounds 0 and 2 returns 0 or 1, so the speed is taken at one of the two
	/// endpoints, never between them.
	/// </summary>
	float GetSpeed(int minSegment, int maxSegment)
	{
		float minSpeed = m_constants.PlayerStartSpeed;
		float assymptoticMaxSpeed = m_constants.PlayerAssymptoticMaxSpeed;

		float deltaSpeed = assymptoticMaxSpeed - minSpeed;	//variation in speed between the start and the end of the run
		float halfLifeDistanceToMaxSpead = m_constants.PlayerHalfLifeToMaxSpeed;
		int[] speedsToPickFrom = { minSegment, maxSegment };

		float playerSpeed = assymptoticMaxSpeed - deltaSpeed * Mathf.Pow(0.5f, speedsToPickFrom[UnityEngine.Random.Range(0, speedsToPickFrom.Length)] / halfLifeDistanceToMaxSpead);
		return playerSpeed;
	}
	#endregion
}
