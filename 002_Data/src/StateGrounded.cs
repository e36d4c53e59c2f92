/*
 * Holds the player on the ground with a small downward speed of -0.1, applied at entry and every
 * frame, and plays the forward loop sound until the state finishes. On entry it decides between
 * grinding and landing. If the player is beyond ±3.5 in x and the next lane is the rail on that
 * side, it sends StateGrinding and raises Grinding(true). Otherwise it raises Landing(true).
 */
using UnityEngine;

public class StateGrounded : State
{
    /// <summary>
    /// Threshold on the absolute x position beyond which a matching rail lane counts as grindable.
    /// </summary>
    private const float RAIL_LIMIT = 3.5f;
    protected static System.Collections.Generic.List<System.Type> m_constraints;

    PlayerInfo playerInfo;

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
                typeof(StateJumping),
                typeof(StateFalling),
                typeof(StateJumpingRamp),
                typeof(StateGoingDown),
                typeof(StateGiftToSpirit),
                typeof(StateDying),
            };
        }
        return m_constraints;
    }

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

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);

        AudioManager.Instance.PlayLoop(AudioManager.Loop.SFX_Forward);

        m_stateMachine.ChangeSpeed(0, -0.1f, 0);

        // Example: x = -3.6 with next lane LeftRail starts grinding. x = -3.4 lands normally, even
        // when the next lane is LeftRail.
        if ((PlayerInfo.Position.x < -RAIL_LIMIT && PlayerInfo.nextLane == PlayerInfo.Path.LeftRail)
            || (PlayerInfo.Position.x > RAIL_LIMIT && PlayerInfo.nextLane == PlayerInfo.Path.RightRail))
        {
            m_stateMachine.SendState<StateGrinding>();

            EventServer.Grinding(true);
        }
        else
        {
            EventServer.Landing(true);
        }

        if (m_stateMachine.HasState(typeof(StateRideWolfPW)))
        {
            EventServer.AnimalMove(EventServer.MovementType.Land);
        }
    }

    public override bool Update()
    {
        // The same -0.1 vertical speed is reapplied every frame while grounded.
        m_stateMachine.ChangeSpeed(0, -0.1f, 0);

        return m_isFinished;
    }

    public override void FinishState()
    {
        // The loop sound is stopped before the base teardown runs.
        AudioManager.Instance.StopLoop(AudioManager.Loop.SFX_Forward);
        base.FinishState();
    }
}
