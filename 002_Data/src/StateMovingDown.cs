/*
 * Moves the player one level down along the y axis on top of StateMoving's progress loop. Init
 * drops any upward move, and it cancels itself when other states block it or the player is already
 * on the Down level. CheckLanes targets one level below the pending next level. Each frame a
 * downward speed is applied until progress reaches 1; then y is snapped to the target level and
 * that level is recorded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateMovingDown : StateMoving 
{
    protected static List<Type> m_constraints;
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
                typeof(StateMovingUp),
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
	
    public override void Init(StateMachine stateMachine, object[] parameters = null)
    {
        base.Init(stateMachine, parameters);
        m_stateMachine.RemoveState(typeof(StateMovingUp));

        // A cancelled move puts nextLevel back on currentLevel, so no pending target is left
        // behind.
        if (CheckStates() || PlayerInfo.currentLevel == PlayerInfo.Path.Down)
        {
            PlayerInfo.nextLevel = PlayerInfo.currentLevel;
            m_isFinished = true;
            return;
        }
        EventServer.MovingDown(true);
        EventServer.AnimalMove(EventServer.MovementType.Down);
    }

    public override void FinishState()
    {
        base.FinishState();
        EventServer.MovingDown(false);
    }

    protected override void CheckLanes()
    {
        m_laneFrom = PlayerInfo.nextLevel;
        // Steps from the pending next level rather than the current one, so a second down issued
        // mid-move targets one level below the first target.
        m_laneTo = PlayerInfo.nextLevel = PlayerInfo.nextLevel - 1;
        // The start y is measured without the 24-unit offset that SetPlayerToPath adds back.
        m_initialPosition = PlayerInfo.m_trasform.position.y - 24f;
        base.CheckLanes();
    }

    protected override void ChangeSpeed(float speed)
    {
        if(!CheckPlayerToOtherPath())
        {
            // The speed is negated so that the base's positive speed moves the player downward.
            m_stateMachine.ChangeSpeed(0, -speed, 0);
        }
    }

    protected override bool CheckPlayerToOtherPath()
    {
        // Completion snaps the position, then records the target as both the current and the next
        // level.
        if (m_progress >= 1f)
        {
            SetPlayerToPath();
            m_isFinished = true;
            PlayerInfo.currentLevel = m_laneTo;
            PlayerInfo.nextLevel = PlayerInfo.currentLevel;
            return true;
        }
        return false;
    }

    protected void SetPlayerToPath()
    {
        Vector3 position = new Vector3();
        position.x = PlayerTransform.position.x;
        position.z = PlayerTransform.position.z;
        // The target y is the level index times the lane width plus 24; level index 1 with a width
        // of 2 lands at y 26.
        position.y = (int)m_laneTo * m_laneWidth;
        position.y += 24f;
        PlayerTransform.position = position;
        m_stateMachine.ResetSpeedInY();
    }
}
