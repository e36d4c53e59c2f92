/*
 * Drives a jump arc by turning a height curve into a per-frame vertical speed. Init removes the
 * grounded, ground-check, ramp and crouching states. When the wolf ride is active, it picks the
 * high-jump duration, height and curve. It then raises a grinding-off or jumping event plus a
 * lane-specific event. Each Update sets the vertical speed so the player covers this frame's
 * change in curve height. The jump finishes when progress reaches 1 or a downward collision is
 * reported. FinishState always removes the lane up and down moves. It queues falling and a ground
 * check only when the jump ended through m_isFinished.
 */
using UnityEngine;

public class StateJumping : State
{
    protected static System.Collections.Generic.List<System.Type> m_constraints;
    private float m_jumpTime;
    private float m_jumpDuration;
    private float m_jumpHeight;
    private AnimationCurve m_animationCurve;

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateFalling),
                typeof(StateGoingDown),
                typeof(StateBirdJump),
                typeof(StateSuperJump),
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateJumpingRamp),
                typeof(StateSuperStartPW),
                typeof(StateRideBuffaloPW),
                typeof(StateFlyingPW),
                typeof(StateOnRamp),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);

        // These states are removed before the jump values are set, so the ground and ramp states
        // stop acting while the player rises.
        m_stateMachine.RemoveState(typeof(StateGrounded));
        m_stateMachine.RemoveState(typeof(StateCheckGround));
        m_stateMachine.RemoveState(typeof(StateOnRamp));
        m_stateMachine.RemoveState(typeof(StateCrouching)); // PSS-142


        m_jumpTime = 0;

        bool isRideWolf = m_stateMachine.HasState( typeof(StateRideWolfPW) );

        // Duration, height and curve all depend on the same wolf check, so the three values always
        // come from one set.
        m_jumpDuration = isRideWolf ? m_MovementParameters.GetHighJumpDuration() : m_MovementParameters.GetJumpDuration();
        m_jumpHeight = isRideWolf ? m_MovementParameters.GetHighJumpHeight() : m_MovementParameters.GetJumpHeight();
        m_animationCurve = isRideWolf ? m_EasingCurves.highJumpCurve : m_EasingCurves.jumpCurve;

        if (isRideWolf)
        {
            EventServer.AnimalMove(EventServer.MovementType.Up);
        }

        // Event to any player to reduce its collider when is jumping instead of grinding
        PlayerInfo.Path curLane = GameLogic.GetInstance().playerInfo.currentLane;
        // On either rail the grinding-off event is raised. On every other lane the jumping event
        // is raised.
        if (curLane == PlayerInfo.Path.LeftRail || curLane == PlayerInfo.Path.RightRail)
            EventServer.Grinding(false);
        else
            EventServer.Jumping();

        // Each lane raises at most one lane event. The Down lane raises JumpingLeftLane, and lanes
        // other than Down, Center and Right raise none.
        if (curLane == PlayerInfo.Path.Down)
            EventServer.JumpingLeftLane();
        if (curLane == PlayerInfo.Path.Center)
            EventServer.JumpingMiddleLane();
        if (curLane == PlayerInfo.Path.Right)
            EventServer.JumpingRightLane();
    }

    protected override void RegisterEvents()
    {
        EventServer.NormalDownCollision += OnDownCollision;
    }

    protected override void UnregisteredEvents()
    {
        EventServer.NormalDownCollision -= OnDownCollision;
    }

    public override bool Update()
    {
        JumpingInProgress();

        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();

        m_stateMachine.RemoveState(typeof(StateMovingUp));
        m_stateMachine.RemoveState(typeof(StateMovingDown));

        // m_isFinished is false when the state is removed before the arc completes. In that case
        // no follow-up falling or ground check is queued.
        if (m_isFinished)
        {
            m_stateMachine.SendState(typeof(StateFalling));
            m_stateMachine.SendState(typeof(StateCheckGround));
        }
    }

    private void OnDownCollision()
    {
        // A downward collision ends the jump early through the same path as a completed arc.
        m_isFinished = true;
    }

    protected void JumpingInProgress()
    {
        // The height is evaluated before and after adding the frame time, and the difference
        // becomes the speed. Example: height 2, duration 0.5, time 0.1, dt 0.02. Progress goes
        // from 0.2 to 0.24; if the curve reads 0.5 then 0.58, the distance is 0.16 and the speed
        // is 8.
        float progress = m_jumpTime / m_jumpDuration;
        float currentJumpY = m_jumpHeight * m_animationCurve.Evaluate(progress);
        m_jumpTime += Time.deltaTime;
        progress = m_jumpTime / m_jumpDuration;
        float jumpY = m_jumpHeight * m_animationCurve.Evaluate(progress);
        float distance = jumpY - currentJumpY;

        float speed = distance / Time.deltaTime;

        m_stateMachine.ChangeSpeed(0, speed, 0);

        // Progress is not clamped, so the last frame can evaluate the curve just past 1 before
        // finishing.
        if (progress >= 1)
        {
            m_isFinished = true;
        }
    }
}
