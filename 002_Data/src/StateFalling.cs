/*
 * Falling state that accelerates the player downward each frame. Init drops any crouch, loads the
 * fall duration and easing curve, zeroes the accumulated vertical speed and sends
 * IncreaseCollider. Every Update then pushes the vertical speed further down by gravity scaled
 * with the curve, and writes it to the state machine.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateFalling : State {
    
    protected static List<System.Type> m_constraints; 
    protected float m_initialPosition;
    protected float m_timeSinceChange;
    protected float m_moveDuration;
    protected AnimationCurve m_animationCurve;
    protected Vector3 m_finalPosition;
    protected float m_speedY;
    
    public static List<System.Type> GetConstraints() {
		if (m_constraints == null) {
			m_constraints = new List<System.Type>{
				typeof(StateSuperJump),
                typeof(StateBirdJump),
				typeof(StateDropIn),
                typeof(StateEagleDropIn),
				typeof(StateJumping),
				typeof(StateJumpingRamp),
				typeof(StateGoingDown),
				typeof(StateGrounded),
				typeof(StateOnRamp),
				typeof(StateOnDoubleRamp),
				typeof(StateFlyingPW),
				typeof(StateRideBuffaloPW),
				typeof(StateSuperStartPW),
				typeof(StateGiftToSpirit),
				typeof(StateDying)
			};
		}
		return m_constraints;
	}

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
		base.Init(stateMachine, parameters);
    	m_stateMachine.RemoveState(typeof(StateCrouching));
    	m_moveDuration = m_MovementParameters.FallDuration;
    	m_animationCurve = m_EasingCurves.fallingCurve;
        m_initialPosition = m_stateMachine.player.transform.position.y;
        m_timeSinceChange = 0f;
        m_speedY = 0;
        if (m_stateMachine.HasState(typeof(StateRideWolfPW))) {
            EventServer.AnimalMove(EventServer.MovementType.Down);
        }
        // Pairs with the ReduceCollider a crouch sends, so a fall leaves the full collider in
        // place.
        EventServer.IncreaseCollider();
		EventServer.Falling(true);
    }

public override bool Update()
{
	FallingDown();
    return (m_isFinished);
}
    
	public override void FinishState()
	{
    	base.FinishState();
		EventServer.Falling(false);
	}
	
	private void FallingDown()
	{
    	m_timeSinceChange += Time.deltaTime;
    	// timeFactor is elapsed time as a fraction of FallDuration, and it keeps growing past 1
    	// once the duration ends.
    	float timeFactor = m_timeSinceChange / m_moveDuration;
    	float lerpFactor = m_animationCurve.Evaluate(timeFactor);
        float gravity = 9.81f;
    	// gravity was taken off once a frame: this keeps that fall at 30 frames a second at any frame rate
    	m_speedY -= gravity * lerpFactor * Time.deltaTime * 30f;
        m_stateMachine.ChangeSpeed(0, m_speedY, 0);
	}
}
