/*
 * Keeps a grinding player from drifting outward past the rail lane's x. Init captures the current
 * lane and a lane width of 2. Each frame, Grinding snaps x back to the rail when the player is at
 * or beyond it on the outer side. The state never finishes by itself.
 */
using UnityEngine;

public class StateGrinding : State
{
    protected static System.Collections.Generic.List<System.Type> m_constraints;

    protected PlayerInfo.Path m_currentLane;
    protected float m_laneWidth;
    private Transform playerTransform;

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateRideWolfPW),
                typeof(StateSuperJump),
                typeof(StateBirdJump),
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
            };
        }
        return m_constraints;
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

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);

        m_currentLane = GameLogic.GetInstance().playerInfo.currentLane;
        m_laneWidth = 2f;
    }

    public override bool Update()
    {
        Grinding();

        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();
    }

    private void Grinding()
    {
        Vector3 position = PlayerTransform.position;
        // A lane's x is its enum integer times the lane width, so enum value n maps to x = 2n.
        float currentLaneX = (int)m_currentLane * m_laneWidth;
        float positionX = position.x;

        // Clamping happens only on the outward side: at or left of the LeftRail x, or at or right
        // of the RightRail x. Inward positions, and any non-rail lane, are never clamped.
        if ((m_currentLane == PlayerInfo.Path.LeftRail && positionX <= currentLaneX)
            || (m_currentLane == PlayerInfo.Path.RightRail && positionX >= currentLaneX))
        {
            AssignPosition(position);
        }
    }

    private void AssignPosition(Vector3 position)
    {
        // Only x is overwritten. The y and z values come from the position read this frame.
        position.x = (int)m_currentLane * m_laneWidth;
        PlayerTransform.position = position;
    }
}
