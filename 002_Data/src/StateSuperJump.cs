/*
 * Runs the super jump. Init removes the ground, crouch and ramp states, sets the jump's duration
 * to 55 divided by the player's speed, and starts the effect and event. Each Update turns the
 * eased curve's change in that frame into a vertical speed and ends once progress reaches 1.
 * FinishState then hands over to going down, crouching and ground checking. A secret jump can be
 * registered during the first 52 frames, and the trick event then fires on frame 53.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateSuperJump : State
{
    protected static List<Type> m_constraints;

    private float m_jumpTime;
    private float m_totalTime;
    private AnimationCurve m_animationCurve;
    private bool m_isSecretJump;
    private int m_fpsCounter;   

    public static List<Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<Type>()
            {
                typeof(StateDropIn),
                typeof(StateBirdJump),
                typeof(StateSuperStartPW),
                typeof(StateFlyingPW),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
                typeof(StateJumping),
                typeof(StateFalling),
                typeof(StateGoingDown) 
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);

        m_stateMachine.RemoveState(typeof(StateCheckGround));
        m_stateMachine.RemoveState(typeof(StateCrouching));
        m_stateMachine.RemoveState(typeof(StateJumpingRamp));
        m_stateMachine.RemoveState(typeof(StateGrounded));

        float superJumpHeight = 55;
        // The duration shrinks as speed grows; at speed 22 the jump lasts 55 / 22 = 2.5 seconds.
        m_totalTime = superJumpHeight / GameLogic.GetInstance().playerInfo.speed;
        m_isSecretJump = false;
        m_jumpTime = 0f;
        m_fpsCounter = 0;
        m_animationCurve = m_EasingCurves.superjumpCurve;

        
        MusicManager.Instance.EnableSuperJumpEffect(m_totalTime);
        EventServer.BeginingSuperJump();
        // The in-game menu stays blocked until FinishState enables it again.
        GameLogic.GetInstance().isInGameMenuAvailable = false;
    }

    public override bool Update()
    {
        // Counts Update calls rather than time, so the trick's timing depends on the frame rate.
        m_fpsCounter++;
        // Fires once, on the 53rd Update, and only if a secret jump was registered before then.
        if (m_isSecretJump && m_fpsCounter == 53)
        {
            EventServer.BeginingSuperJumpTrick();
        }
        JumpingInProgress();
        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();
        EventServer.DuringInAirSuperJump(false);
        EventServer.EndingSuperJump();
        GameLogic.GetInstance().isInGameMenuAvailable = true;
        // The jump ends in the air, so the descent, crouch and ground-check states take over.
        m_stateMachine.SendState(typeof(StateGoingDown));
        m_stateMachine.SendState(typeof(StateCrouching));
        m_stateMachine.SendState(typeof(StateCheckGround));
    }

    /// <summary>
    /// A request is ignored once 53 or more frames have passed.
    /// </summary>
    public void RegisterSecretJump()
    {
        if (CanPerformSecretJump())
        {
            m_isSecretJump = true;
        }
    }

    protected void JumpingInProgress()
    {
        //Get Progress
        float progress = m_jumpTime/m_totalTime;
        float positionModifier = m_animationCurve.Evaluate(progress);

        //Get progress when deltatime passes
        m_jumpTime += Time.deltaTime;
        progress = m_jumpTime/m_totalTime;
        float nextPositionModifier = m_animationCurve.Evaluate(progress);

        //Get diference in distance
        float difference = nextPositionModifier - positionModifier;
        Vector3 distanceTraveled = Vector3.zero;
        distanceTraveled.y = difference;
        // The curve output is used directly as height, with no distance factor; curve values 0.40
        // then 0.42 with a deltaTime of 0.02 give a speed of 1.
        float speed = distanceTraveled.y/Time.deltaTime;
			
        m_stateMachine.ChangeSpeed(0f, speed, 0f);

        if (progress >= 1f)
        {
            m_isFinished = true;
        }   
    }

    private bool CanPerformSecretJump()
    {
        return m_fpsCounter < 53;
    }
}
