/*
 * Moves the player one lane toward higher lane indices, up to the RightRail lane, using
 * StateMoving's progress loop. Init cancels the move when other states block it, when the target
 * is the rail but grinding is unavailable, or when there is no higher lane. Otherwise it picks
 * which move event to raise depending on whether the player rides an animal, is grounded or is
 * airborne. Each frame an x speed is applied until progress reaches 1; then x is snapped to the
 * lane and the new lane is recorded. A left-side collision reverses the move.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateMovingRight : StateMoving
{
    protected static List<Type> m_constraints;
    /// <summary>
    /// Set when the move starts with the player neither riding nor grounded, so FinishState clears
    /// the matching super-jump event.
    /// </summary>
    private bool m_isSuperJump;
    private PlayerInfo playerInfo;
    private Transform playerTransform;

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
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateSuperStartPW),
                typeof(StateOnRamp),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying) 
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters = null)
    {
        base.Init(stateMachine, parameters);
        m_isSuperJump = false;

        if (PlayerInfo.nextLane == PlayerInfo.Path.Center ||
            PlayerInfo.currentLane == PlayerInfo.Path.Center)
        {
            // A move that touches the Center lane, as the current lane or the pending one,
            // disables grinding.
            PlayerInfo.isGrindAvailable = false;
        }

        //Some checks to don't do movement
        if (CheckStates() ||
            PlayerInfo.nextLane == PlayerInfo.Path.RightRail && !PlayerInfo.isGrindAvailable || 
            m_laneFrom == m_laneTo)
        {
            // From and to are equal when the player is already on RightRail, because CheckLanes
            // leaves the target unchanged there; a cancelled move resets the pending lane to the
            // current one.
            PlayerInfo.nextLane = PlayerInfo.currentLane;
            m_isFinished = true;
            return;
        } 

        // Riding the eagle, buffalo or wolf also raises the animal move event.
        if(m_stateMachine.HasState(typeof(StateFlyingPW))  ||
           m_stateMachine.HasState(typeof(StateRideBuffaloPW)) ||
           m_stateMachine.HasState(typeof(StateRideWolfPW)))
        {
            EventServer.AnimalMove(EventServer.MovementType.Right);
            EventServer.MovingRight(true);
        }
        else if(m_stateMachine.HasState(typeof(StateGrounded))) //Whether the player is grounded or not
        {
            // Stepping onto the rail from the ground shrinks the collider at the top and starts a
            // jump.
            if (PlayerInfo.nextLane == PlayerInfo.Path.RightRail)
            {
                EventServer.ReduceCollider(CharacterScript.ColliderAnchor.TOP);
                m_stateMachine.SendState<StateJumping>();
            }
            EventServer.MovingRight(true);
        }
        else
        {
            // Neither riding nor grounded counts as the super-jump variant, and only its own event
            // is raised.
            EventServer.MoveRightSuperJump(true);
            m_isSuperJump = true;
        }

        //Remove duck and other lateral states;
        m_stateMachine.RemoveState(typeof(StateMovingLeft));
        m_stateMachine.RemoveState(typeof(StateCrouching));
    }

    /// <summary>
    /// base.RegisterEvents is not called here, so only the left-collision handler is subscribed.
    /// </summary>
    protected override void RegisterEvents()
    {
        EventServer.NormalLeftCollision += OnLeftCollision;
    }

    protected override void UnregisteredEvents()
    {
        EventServer.NormalLeftCollision -= OnLeftCollision;        
    }

    public override void FinishState()
    {
        base.FinishState();
        if(!m_isSuperJump)
        {
            EventServer.MovingRight(false);
        }
        else
        {
            EventServer.MoveRightSuperJump(false);
        }
    }

    protected override void CheckLanes()
    {
        m_laneFrom = PlayerInfo.nextLane;
        // Above RightRail there is no lane, so source and target stay equal and Init cancels the
        // move.
        if (PlayerInfo.nextLane < PlayerInfo.Path.RightRail)
        {            
            m_laneTo = PlayerInfo.nextLane = PlayerInfo.nextLane + 1;
        }
        else
        {
            m_laneTo = m_laneFrom;
        }
        // The current x is the start point of the move.
        m_initialPosition = PlayerInfo.m_trasform.position.x;
        base.CheckLanes();
    }


    protected override void ChangeSpeed(float speed)
    {
        if (!CheckPlayerToOtherPath())
        {
            m_stateMachine.ChangeSpeed(speed, 0, 0);
        }
    }

    /// <summary>
    /// Removes this move, shakes the camera and sends the opposite lateral move.
    /// </summary>
    protected void OnLeftCollision()
    {
        m_stateMachine.RemoveState(typeof(StateMovingRight));
        CameraAnimation.Instance.Shake();
        m_stateMachine.SendState<StateMovingLeft>();
    }

    protected override bool CheckPlayerToOtherPath()
    {
        if (m_progress >= 1f)
        {
            SetPlayerToPath();
            // Reaching the lane also clears the machine's x block.
            m_stateMachine.isXBlocked = false;
            m_isFinished = true;
            PlayerInfo.currentLane = m_laneTo;

            // Arriving on the Down lane ends any grind.
            if (m_laneTo == PlayerInfo.Path.Down)
            {
                m_stateMachine.RemoveState(typeof(StateGrinding));
            }
            return true;
        }
        return false;
    }

    protected void SetPlayerToPath()
    {
        Vector3 position = new Vector3();
        position.y = PlayerTransform.position.y;
        position.z = PlayerTransform.position.z;
        // The lane x is the lane index times the lane width; index 2 with a width of 2 gives x 4.
        position.x = (int)m_laneTo * m_laneWidth;
        PlayerTransform.position = position;
        m_stateMachine.ResetSpeedInX();

    }
}
