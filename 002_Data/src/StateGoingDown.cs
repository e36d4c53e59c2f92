/*
 * Pulls the player downward at a constant vertical speed taken from MovementParameters, applied
 * every frame until another state ends this one. Init removes the falling and jumping states and
 * queues a ground check. When the wolf ride state is active, it also signals a downward animal
 * move.
 */
using UnityEngine;

public class StateGoingDown : State
{
    protected static System.Collections.Generic.List<System.Type> m_constraints;

    protected float m_goDownSpeed;
    protected Vector3 m_finalPosition;

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateSuperJump),
                typeof(StateBirdJump),
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateGrounded),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
                typeof(StateFlyingPW),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);
        // The go-down speed is read once at entry, so later changes to the parameter do not affect
        // a descent already under way.
        m_goDownSpeed = m_stateMachine.GetComponent<MovementParameters>().GetGoDownSpeed();

        if (m_stateMachine.HasState(typeof(StateRideWolfPW)))
        {
            EventServer.AnimalMove(EventServer.MovementType.Down);
        }

        m_stateMachine.RemoveState(typeof(StateFalling));
        m_stateMachine.RemoveState(typeof(StateJumping));
        m_stateMachine.RemoveState(typeof(StateJumpingRamp));
        m_stateMachine.SendState<StateCheckGround>();
    }

    public override bool Update()
    {
        GoingDown();

        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();
    }

    /// <summary>
    /// The frame time cancels out, leaving a vertical speed of exactly -m_goDownSpeed. For example,
    /// 10 gives -10 on every frame whatever the frame rate. Update never sets m_isFinished.
    /// </summary>
    private void GoingDown()
    {
        Vector3 distance = Vector3.zero;
        distance.y = -Time.deltaTime * m_goDownSpeed;
        float speed = distance.y / Time.deltaTime;

        m_stateMachine.ChangeSpeed(0, speed, 0);
    }
}
