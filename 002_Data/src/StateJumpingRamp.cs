/*
 * Moves the player through a ramp jump by turning a curve into a per-frame vertical speed. Unlike
 * StateJumping, the curve values are used directly as heights, with no multiplier, and the
 * duration is read from MovementParameters on every evaluation. Init removes the grounded,
 * ground-check and on-ramp states. The state finishes when progress reaches 1, and FinishState
 * queues falling and a ground check however it ended.
 */
using UnityEngine;

public class StateJumpingRamp : State
{
    protected static System.Collections.Generic.List<System.Type> m_constraints;
    private float m_jumpTime;
    private AnimationCurve m_animationCurve;

    private MovementParameters movementParametersComponent;

	public StateJumpingRamp()
	{
	}

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateFalling),
                typeof(StateCrouching),
                typeof(StateGoingDown),
				typeof(StateBirdJump),
                typeof(StateSuperJump),
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateJumping),
                typeof(StateSuperStartPW),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
            };
        }
        return m_constraints;
    }

    private MovementParameters MovementParametersComponent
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

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);

        m_stateMachine.RemoveState(typeof(StateGrounded));
        m_stateMachine.RemoveState(typeof(StateCheckGround));
        m_stateMachine.RemoveState(typeof(StateOnRamp));

        m_jumpTime = 0;
        // The curve's value range is the ramp jump's height in world units.
        m_animationCurve = m_EasingCurves.jumpRampCurve;
    }

    public override bool Update()
    {
        JumpingInProgress();

        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();

        // The follow-up states are queued unconditionally, unlike StateJumping, which queues them
        // only after a completed jump.
        m_stateMachine.SendState(typeof(StateFalling));
        m_stateMachine.SendState(typeof(StateCheckGround));
    }

    protected void JumpingInProgress()
    {
        // Example: with a 1 s duration and dt 0.02, a step from progress 0.5 to 0.52 reading 2.0
        // then 2.1 gives a speed of 5.
        float progress = m_jumpTime / MovementParametersComponent.GetJumpRampDuration();
        float currentJumpY = m_animationCurve.Evaluate(progress);
        m_jumpTime += Time.deltaTime;
        progress = m_jumpTime / MovementParametersComponent.GetJumpRampDuration();
        float jumpY = m_animationCurve.Evaluate(progress);
        float distance = jumpY - currentJumpY;

        Vector3 distancesVector = Vector3.zero;
        distancesVector.y = distance;

        // Putting the difference through a vector's y and back leaves the value unchanged, so this
        // equals distance divided by frame time.
        float speed = distancesVector.y / Time.deltaTime;

        m_stateMachine.ChangeSpeed(0, speed, 0);

        if (progress >= 1)
        {
            m_isFinished = true;
        }
    }
}
