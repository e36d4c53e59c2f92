using UnityEngine;

public abstract class StateMoving : State
{
    protected PlayerInfo.Path m_laneFrom;
    protected PlayerInfo.Path m_laneTo;
    protected float m_initialPosition;

    protected float m_moveDuration;
    protected float m_laneWidth;
    protected float m_laneTravel;

    protected bool m_sideAvailable;

    // Time of lane movement since we started it, to handle if several lanes are changed in immediate sequence
    protected float m_elapsedMoveTime;

    protected AnimationCurve m_animationCurve;

    protected float m_progress;

    public StateMoving()
	{
	}

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);

        m_elapsedMoveTime = 0f;

        m_animationCurve = m_EasingCurves.laneChangeCurve;
        m_moveDuration = m_stateMachine.GetComponent<MovementParameters>().GetLaneChangeDuration();
        m_laneWidth = 2f;

        bool isFlying = m_stateMachine.HasState(typeof(StateFlyingPW));

        // Duplicate values if it is doing flying
        m_laneWidth *= isFlying? 2 : 1; // Each lane is 2xWidth
        m_moveDuration *= isFlying? 2 : 1; // Takes double time

        m_sideAvailable = false;

        CheckLanes();
    }

    protected abstract bool CheckPlayerToOtherPath();
    protected abstract void ChangeSpeed(float speed);

    public override bool Update()
    {
        if (!m_isFinished)
        {
            Move();
        }

        return m_isFinished;
    }

    private void Move()
    {
        // Progress of the current travel
        m_progress = m_elapsedMoveTime / m_moveDuration;

        // X position at the moment
        float fromX = m_laneTravel * m_animationCurve.Evaluate(m_progress);

        // increase the move time counter
        m_elapsedMoveTime += Time.deltaTime;

        // Progress of the current travel
        m_progress = m_elapsedMoveTime / m_moveDuration;

        if (m_progress > 1)
        {
            m_progress = 1;
        }

        // X position of when will take place
        float toX = m_laneTravel * m_animationCurve.Evaluate(m_progress);

        // Travel distance and speed to make that distance

        float distancesX = toX - fromX;

        float speed = distancesX / Time.deltaTime;

        ChangeSpeed(speed);
    }

    protected virtual void CheckLanes()
    {
        float laneTo = (int)m_laneTo * m_laneWidth;
        m_laneTravel = Mathf.Abs(laneTo -  m_initialPosition);
        m_moveDuration *= m_laneTravel / m_laneWidth;
    }

    protected virtual bool CheckStates()
    {
        if (m_stateMachine.HasState(typeof(StateGrinding)) && m_stateMachine.HasState(typeof(StateGrounded)))
        {
            return true;
        }
        m_stateMachine.RemoveState(typeof(StateGrinding));
        return false;
    }
}
