/*
 * Moves the player up by one lane. Init declines when CheckStates reports a conflict or the
 * current level is Path.Right; otherwise it announces the move. CheckLanes sets the source and
 * target lanes from PlayerInfo. ChangeSpeed feeds vertical speed to the machine until progress
 * reaches 1. The player is then snapped onto the target lane and PlayerInfo's levels are updated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateMovingUp : StateMoving
{
    protected static List<System.Type> m_constraints;

	#region Components

	MovementParameters movementParametersComponent;
	MovementParameters MovementParametersComponent
	{
		get
		{
			if (movementParametersComponent == null)
			{
				movementParametersComponent = m_stateMachine.GetComponent<MovementParameters>();
			}
			return movementParametersComponent;
		}
	}

    PlayerInfo playerInfo;
    PlayerInfo PlayerInfo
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

    Transform playerTransform;

    Transform PlayerTransform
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


	#endregion

	#region Methods

	public override void Init (StateMachine stateMachine, object[] parameters = null)
	{

		base.Init (stateMachine, parameters);
        m_stateMachine.RemoveState(typeof(StateMovingUp));
        if (CheckStates() == true || PlayerInfo.currentLevel == PlayerInfo.Path.Right)
        {
            // nextLevel is pulled back to currentLevel so no lane change stays pending.
            PlayerInfo.nextLevel = PlayerInfo.currentLevel;
            m_isFinished = true;
        }
        else
        {
            EventServer.MovingUp(true);
            EventServer.AnimalMove(EventServer.MovementType.Up);
        }
	}

    public override void FinishState()
    {
        base.FinishState();
        EventServer.MovingUp(false);
    }

    protected override void CheckLanes()
    {
        m_laneFrom = PlayerInfo.nextLevel;
        // The pre-increment both advances PlayerInfo.nextLevel and sets the target: from lane 1,
        // m_laneFrom is 1 while m_laneTo and nextLevel become 2.
        m_laneTo = ++PlayerInfo.nextLevel;
        // y is measured relative to the 24-unit offset that SetPlayerToPath adds back.
        m_initialPosition = PlayerInfo.m_trasform.position.y - 24f;
        base.CheckLanes();
    }

    protected override void ChangeSpeed(float speed)
    {
        // No upward speed is added on the frame the move completes.
        if (!CheckPlayerToOtherPath())
        {
            m_stateMachine.ChangeSpeed(0, speed, 0);
        }
    }

    protected override bool CheckPlayerToOtherPath()
    {
        if (m_progress >= 1.0f)
        {
            SetPlayerToPath();
            m_isFinished = true;
            PlayerInfo.currentLevel = m_laneTo;
            PlayerInfo.nextLevel = PlayerInfo.currentLevel;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Snaps y to the exact lane height, so with a lane width of 3, lane 2 gives 6 + 24 = 30. It
    /// also clears vertical speed so the frame's movement doesn't push the player past the lane.
    /// </summary>
    protected void SetPlayerToPath()
    {
        var pos = new Vector3();
        var aux = PlayerTransform.position;
        pos.x = aux.x;
        pos.z = aux.z;
        pos.y = (int)m_laneTo*m_laneWidth;
        pos.y += 24f;
        PlayerTransform.position = pos;
        m_stateMachine.ResetSpeedInY();
    }
	#endregion

    /// <summary>
    /// Built once and shared by every instance; StateMachine.SendState reads it to refuse
    /// StateMovingUp while any listed type is active.
    /// </summary>
    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>()
            {
                typeof(StateMovingDown),
                typeof(StateSuperJump),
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

}
