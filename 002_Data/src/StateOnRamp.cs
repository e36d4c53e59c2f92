/*
 * Marks the player as riding a single ramp. On entry it removes ground checking and crouching, and
 * its Update does no movement and only reports the finished flag. The state has its own shared
 * constraint list, built on the first call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateOnRamp : State
{
    protected static List<Type> m_constraints;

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
       
        // Ground checking and crouching are both removed when the ramp starts.
        m_stateMachine.RemoveState(typeof(StateCheckGround));
        m_stateMachine.RemoveState(typeof(StateCrouching));
    }
    public override bool Update()
    {
        return m_isFinished;
    }
}
