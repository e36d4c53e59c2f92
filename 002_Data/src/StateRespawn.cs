/*
 * Respawns the player. Init moves them to x 0, keeping z, at height 1 inside a tunnel or 5
 * otherwise, then grants invincibility and raises the reincarnate event. Update does nothing else
 * and only reports the finished flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateRespawn : State
{
    protected static List<Type> m_constraints;
    private Transform m_playerTransform;
    private PlayerInfo m_playerInfo;

    /// <summary>
    /// Reads through m_playerInfo, so that field must be set before first access; Init assigns it
    /// before touching the transform.
    /// </summary>
    private Transform m_PlayerTransform
    {
		get
        {
            if (m_playerTransform == null)
            {
				m_playerTransform = m_playerInfo.m_trasform;
            }
            return m_playerTransform;
        }
    }

    public static List<Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<Type>()
            {
                typeof(StateDropIn),
                typeof(StateGiftToSpirit),
                typeof(StateDying) 
            };
        }
        return m_constraints;
    }

    public override bool Update()
    {
        return m_isFinished;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);
		m_playerInfo = GameLogic.GetInstance().playerInfo;

		float y = CameraAnimation.Instance.IsInsideTunnel ? 1f : 5f;
		// Only x and y are reset; z keeps the player's place along the track.
		m_PlayerTransform.position = new Vector3(0f, y, m_PlayerTransform.position.z);

        // Invincibility is sent only after the player has been placed.
        m_stateMachine.SendState<StateInvincible>();

        EventServer.Reincarnate();
    }

    public override void FinishState()
    {
        base.FinishState();
    }
}
