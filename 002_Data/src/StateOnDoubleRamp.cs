/*
 * Carries the player over a double ramp whose position arrives in parameters[0]. Init removes the
 * forward, lateral, crouch, grounded and ground-check states, launches with 30 upward and 30
 * forward, and points the lane at the ramp's side. Each frame MoveOnRamp eases x toward the ramp
 * and applies gravity to the vertical speed. It cuts the forward speed at two z marks around the
 * ramp's middle, and it ends once the player has risen 10 above the ramp start and come back down
 * to it. FinishState restores grounded movement unless the player is dying.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateOnDoubleRamp : State
{
    protected static List<Type> m_constraints;

    private float m_startHeightOfTheRamp;
    protected bool m_jumping;
    protected bool m_startRamp;
    protected float m_time;
    protected float m_middlePosition;
    protected Vector3 m_speed;
    protected PlayerInfo.Path m_rampLane;
    protected Vector3 m_rampPosition;

    private PlayerInfo m_playerInfo;
    private Transform playerTransform;
    private Constants constantsComponent;

    private PlayerInfo playerInfo
    {
        get
        {
            if (m_playerInfo == null)
            {
                m_playerInfo = GameLogic.GetInstance().playerInfo;
            }
            return m_playerInfo;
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

    private Constants ConstantsComponent
    {
        get
        {
            if (constantsComponent == null)
            {
                constantsComponent = m_stateMachine.GetComponent<Constants>();
            }
            return constantsComponent;
        }
    }

    public static List<Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<Type>()
            {
                typeof(StateSuperJump),
                typeof(StateBirdJump),
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateJumping),
                typeof(StateJumpingRamp),
                typeof(StateGrinding),
                typeof(StateGiftToSpirit),
                typeof(StateDying) 
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters = null)
    {
        base.Init(stateMachine, parameters);
        // Remove all lateral movements.
        m_stateMachine.RemoveState(typeof(StateMovingForward));
        m_stateMachine.RemoveState(typeof(StateMovingLeft));
        m_stateMachine.RemoveState(typeof(StateMovingRight));
        m_stateMachine.RemoveState(typeof(StateCrouching));

        // If is falling or going down from a rail...
        if (m_stateMachine.HasState(typeof(StateFalling)) ||
            m_stateMachine.HasState(typeof(StateGoingDown)))
        {
            // A player already falling or coming off a rail skips the ramp and finishes at once,
            // but still loses the movement states removed above; FinishState puts grounded and
            // forward movement back.
            m_isFinished = true;
        }
        else
        {
            // parameters[0] must be a boxed Vector3 holding the ramp's position, or this cast
            // throws.
            m_rampPosition = (Vector3)parameters[0];
            // Remove the state Grounded because player is jumping.
            m_stateMachine.RemoveState(typeof(StateGrounded));
            m_stateMachine.RemoveState(typeof(StateCheckGround));

            m_jumping = true;
            m_startHeightOfTheRamp = m_rampPosition.y;

            m_startRamp = false;
            m_time = 1;
            m_speed = new Vector3(0f, 30f, 30f);

            MusicManager.Instance.EnableDoubleRampEffect(2.5f);

            EventServer.DuringRamp(true);

            // The ramp's z marks its middle, and both forward-speed cuts in MoveOnRamp are placed
            // relative to it.
            m_middlePosition = m_rampPosition.z;

            // The sign of the ramp's x picks the lane: negative gives Down, positive gives Right
            // and zero gives Center.
            if (m_rampPosition.x < 0)
            {
                m_rampLane = PlayerInfo.Path.Down;
            }
            else if (m_rampPosition.x > 0)
            {
                m_rampLane = PlayerInfo.Path.Right;
            }
            else
            {
                m_rampLane = PlayerInfo.Path.Center;
            }

            playerInfo.nextLane = m_rampLane;
        }
    }

    public override bool Update()
    {
        // MoveOnRamp is skipped once the state is finished, so an Init that finished at once moves
        // nothing.
        if (!m_isFinished)
        {
            MoveOnRamp();
        }
        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();
        EventServer.DuringRamp(false);
        // Unless the player is dying, the grounded, forward and ground-check states are restored,
        // undoing Init's removals.
        if (!m_stateMachine.HasState(typeof(StateDying)))
        {
            m_stateMachine.SendState(typeof(StateGrounded));
            m_stateMachine.SendState(typeof(StateMovingForward));
            m_stateMachine.SendState(typeof(StateCheckGround));

            AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_flip_ramp_landing);
        }
    }

    protected void MoveOnRamp()
    {

        Vector3 position = PlayerTransform.position;
        position.x = m_rampPosition.x;
        // Lerping by deltaTime closes a fraction of the gap each frame instead of snapping; at 60
        // fps about 1.7 percent of the remaining x gap is closed per frame.
        PlayerTransform.position = Vector3.Lerp(PlayerTransform.position, position, Time.deltaTime);

        // Gravity comes from the Constants component; with a PlayerYSpeed of 30, the launch speed
        // of 30 upward reaches zero after one second.
        m_speed.y -= ConstantsComponent.PlayerYSpeed * Time.deltaTime;
        m_stateMachine.ChangeSpeed(0, m_speed.y, m_speed.z);

        if (m_jumping)
        {
            // At 0.45 before the middle, the forward speed drops to 3.5 and z is snapped to that
            // mark, only once per ramp.
            if (!m_startRamp && m_middlePosition + -.45f <= position.z)
            {
                m_speed.z = 3.5f;
                position.z = m_middlePosition + -.45f;
                PlayerTransform.position = position;
                m_startRamp = true;
            }
            else if (m_middlePosition + .55f <= position.z)
            {
                m_speed.z = 0f;
                position.z = m_middlePosition + .55f;
                PlayerTransform.position = position;
            }

            // Rising 10 above the ramp's start height switches MoveOnRamp to the landing check.
            if (position.y >= m_startHeightOfTheRamp + 10)
            {
                m_jumping = false;
            }

        }
        else
        {
            // Landing counts once y is back within 0.1 of the ramp's start height.
            if (position.y <= m_startHeightOfTheRamp + .1f)
            {
                m_speed.z = 15f;
                m_isFinished = true;
            }
        }
    }
}
