/*
 * Drives the eagle power-up, which lifts the player to a fixed sky height of 24, holds them there
 * for a timed period and then drops them back onto a lane. Init strips the vertical movement
 * states, makes sure forward motion is present, steps the player off the Down or Right lane, and
 * sets up an eased one-second climb. Update advances a phase machine: climbing, flying, waiting
 * for floor below once the timer or a finished sky segment ends the flight, easing back to the
 * lane's x, and then finishing. Move turns the eased curve's change in each frame into a speed
 * that the state machine applies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class StateFlyingPW : StatePW
{
    /// <summary>
    /// Phases in the order they run; the state only reports itself finished after reaching ENDING.
    /// </summary>
    public enum StateFlyingState
    {
        GOING_UP,
        FLYING,
        JUMPING_OFF,
        JUMPED_OFF,
        ENDING
    }

    protected static List<Type> m_constraints;

    private StateFlyingState m_state = StateFlyingState.GOING_UP;
    private PlayerInfo playerInfo;
    private Transform playerTransform;
    /// <summary>
    /// These move fields are shared by both eased moves: the climb covers the vertical distance to
    /// height 24, and the return covers the horizontal distance to the lane's x.
    /// </summary>
    private float m_moveDuration;
    private float m_elapsedMoveTime;
    private float m_moveProgress;
    private float m_travelDistance;
    private AnimationCurve m_animationCurve;

    public StateFlyingState state { get { return m_state; } }

    /// <summary>
    /// Fetched from GameLogic on first use and then cached.
    /// </summary>
    private PlayerInfo PlayerInfo
    {
        get
        {
            if (playerInfo == null)
            {
                playerInfo = GameLogic.GetInstance().playerInfo;
            }
            return playerInfo;
        }
    }

    private Transform PlayerTransform
    {
        get
        {
            if (playerTransform == null)
            {
				playerTransform = m_stateMachine.player.transform;
            }
            return playerTransform;
        }
    }

    public static List<Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<Type>()
            {
                typeof(StateGiftToSpirit),
                typeof(StateDying),
                typeof(StateFlyingPW),
                typeof(StateRideBuffaloPW)
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);
		AudioManager.Instance.PlayOne(AudioManager.Clip.ANIMAL_Eagle_Mount);
        // Remove all movement states.
        m_stateMachine.RemoveState(typeof(StateGrounded));
        m_stateMachine.RemoveState(typeof(StateGoingDown));
        m_stateMachine.RemoveState(typeof(StateJumping));
        m_stateMachine.RemoveState(typeof(StateFalling));
        m_stateMachine.RemoveState(typeof(StateCheckGround));
        m_stateMachine.RemoveState(typeof(StateJumpingRamp));
        m_stateMachine.RemoveState(typeof(StateOnDoubleRamp));
        m_stateMachine.RemoveState(typeof(StateBirdJump));
        m_stateMachine.RemoveState(typeof(StateSuperJump));

        // Forward motion is added only when it is missing, so the player keeps advancing while
        // airborne.
        if (!m_stateMachine.HasState(typeof(StateMovingForward)))
        {
            m_stateMachine.SendState<StateMovingForward>();
        }

        // A player on the Down lane is sent right and one on the Right lane is sent left; any
        // other lane gets no lateral move.
        if (PlayerInfo.currentLane == PlayerInfo.Path.Down)
        {
            m_stateMachine.SendState(typeof(StateMovingRight));
        }
        else if (PlayerInfo.currentLane == PlayerInfo.Path.Right)
        {
            m_stateMachine.SendState(typeof(StateMovingLeft));
        }

        // Grinding is switched off for the whole flight.
        PlayerInfo.isGrindAvailable = false;

        SIInapPurchaseModule inappModule = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        string powerUpID = GlobalFunctions.ConvertAnimalSpiritToAnimalID(AnimalSpirit.EAGLE);
        // The flight duration comes from the eagle's upgrade level, which is used as the index
        // into the duration table.
        m_time = Constants.GetInstance().EagleTime[inappModule.GetObjectUpgradeLevel(powerUpID)];

        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time);

        m_state = StateFlyingState.GOING_UP;
        m_moveProgress = 0f;
        m_elapsedMoveTime = 0f;
        m_moveDuration = 1f;
        // The climb distance is measured from the current height to 24; starting from y 4, the
        // player climbs 20 units over the 1-second move.
        m_travelDistance = 24f - PlayerTransform.position.y;
        m_animationCurve = m_EasingCurves.laneChangeCurve;

        EventServer.DuringEagle(true);

        // parameters needs at least one element holding a boxed int or int-based value; otherwise
        // this unboxing cast throws.
        EventServer.AnimalMountStart(AnimalSpirit.EAGLE, (EventServer.MountType)(int)parameters[0]);
    }

    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.SHOOT_UP_AND_FLY;
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        // A finished sky segment jumps straight to JUMPING_OFF in whatever phase is current, even
        // mid-climb.
        EventServer.FinishedSkySegmentEvent += StartFinish;
    }

    protected override void UnregisteredEvents()
    {
        base.UnregisteredEvents();
        EventServer.FinishedSkySegmentEvent -= StartFinish;
    }

    public override bool Update()
    {
        // A true result from the base only starts the dismount during FLYING; in any other phase
        // it is ignored here.
        if (base.Update())
        {
            if (m_state == StateFlyingState.FLYING)
            {
                StartFinish();
            }
        }
        // Flying runs every frame; the returned flag is set only by the ENDING phase.
        Flying();
        return m_isFinished;
    }

    private float Move()
    {
        //Get Progress
        m_moveProgress = m_elapsedMoveTime / m_moveDuration;
        // Scaled curve value before this frame's step, which is subtracted from the value after
        // the step.
        float positionModifier = m_travelDistance * m_animationCurve.Evaluate(m_moveProgress);

        //Get progress when deltatime passes
        m_elapsedMoveTime += Time.deltaTime;
        m_moveProgress = m_elapsedMoveTime / m_moveDuration;
		// Clamping makes the final frame land exactly on the curve's end, while the elapsed time
		// itself keeps growing.
		if (m_moveProgress > 1f)
        {
            m_moveProgress = 1f;
        }
        float nextPositionModifier = m_travelDistance * m_animationCurve.Evaluate(m_moveProgress);

        //Get diference in distance
        float difference = nextPositionModifier - positionModifier;
        Vector3 distanceTraveled = Vector3.zero;
        distanceTraveled.y = difference;
        // The per-frame displacement divided by deltaTime gives a speed that covers that
        // displacement in one frame; with distance 20, curve values 0.50 then 0.55 and deltaTime
        // 0.02, the speed is 1 / 0.02 = 50.
        float speed = distanceTraveled.y / Time.deltaTime;

        return speed;
    }

    public override void FinishState()
    {
        base.FinishState();
        m_isFinished = false;
        // The eagle-active signal is cleared here only on death; after a normal dismount this
        // method leaves it set.
        if(GameLogic.GetInstance().gameState == GameLogic.GameState.DEATH)
        {
            EventServer.DuringEagle(false);
        }
        // Restores the ground check that Init removed.
        m_stateMachine.SendState(typeof(StateCheckGround));

        AudioManager.Instance.StopAllRandomAnimalLoops();
	}

    private void StartFinish()
    {
        m_state = StateFlyingState.JUMPING_OFF;
    }

    protected void Flying()
    {
        switch (m_state)
        {
            case StateFlyingState.GOING_UP:
                JumpingInProgress();
            break;
            case StateFlyingState.JUMPING_OFF:
                // The player stays in JUMPING_OFF until the downward raycast finds floor; only
                // then does the descent start.
                if (CheckGround())
                {
                    m_state = StateFlyingState.JUMPED_OFF;
                    EventServer.AnimalDismountStart(AnimalSpirit.EAGLE);
                    m_stateMachine.SendState<StateInvincible>();
                    m_moveProgress = 0f;
                    m_elapsedMoveTime = 0f;
                    // The target x is the lane index times 2; for lane index 2 with the player at
                    // x 0.5, the horizontal travel is 3.5 over the same 1-second eased move.
                    float lane = ((int)PlayerInfo.currentLane) * 2;
                    float playerX = PlayerInfo.m_trasform.position.x;
                    m_travelDistance = lane - playerX;
                }
            break;
            case StateFlyingState.JUMPED_OFF:
                BackToPath();
            break;
            case StateFlyingState.ENDING:
                m_isFinished = true;
            break;
        }
    }

    protected bool CheckGround()
    {
        // The ray starts at height 24 above x 0 and runs 25 units down, so it ignores the player's
        // lateral position and reaches just below y 0.
        float length = 24;

        Vector3 position = PlayerTransform.position;
        position.x = 0;
        position.y = length;
        Vector3 direction = Vector3.down;

        RaycastHit[] hit = Physics.RaycastAll(position, direction, length + 1f);

        // Any hit tagged Floor counts; when nothing is hit the array is empty and the result is
        // false.
        return hit.Any( h => h.transform.gameObject.CompareTag("Floor") );
    }

    protected void JumpingInProgress()
    {
        float speed = Move();
        // During the climb only the vertical speed is driven, and it is recomputed each frame from
        // the curve.
        m_stateMachine.ChangeSpeed(0f, speed, 0f);
        if (m_moveProgress >= 1f)
        {
            // Snaps the player to exactly 24 and clears the vertical speed, so per-frame steps
            // leave no drift.
            SetPlayerToFlyHeight();
            m_state = StateFlyingState.FLYING;
        }
    }

    protected void BackToPath()
    {
        float speed = Move();
        // The horizontal speed follows the eased curve toward the lane, while y gets a fixed -9.8.
        m_stateMachine.ChangeSpeed(speed, -9.8f, 0f);
        if (m_moveProgress >= 1f)
        {
            m_state = StateFlyingState.ENDING;
        }
    }

    protected void SetPlayerToFlyHeight()
    {
        Vector3 position = new Vector3();
        position.x = PlayerTransform.position.x;
        position.z = PlayerTransform.position.z;
        position.y = 24f;
        PlayerTransform.position = position;
        // At fly height both the current and the next level are set to Center.
        PlayerInfo.nextLevel = PlayerInfo.Path.Center;
        PlayerInfo.currentLevel = PlayerInfo.Path.Center;
        m_stateMachine.ResetSpeedInY();
    }
}
