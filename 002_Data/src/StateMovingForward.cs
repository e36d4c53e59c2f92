/*
 * Applies the player's current forward speed along z every frame. Update always returns false, so
 * this state never ends by itself and lasts until it is removed.
 */
using UnityEngine;

public class StateMovingForward : State
{
    protected static System.Collections.Generic.List<System.Type> m_constraints;

    public StateMovingForward()
	{
	}

    public static System.Collections.Generic.List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new System.Collections.Generic.List<System.Type>()
            {
                typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateGiftToSpirit),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, params object[] parametes)
    {
        base.Init(stateMachine, parametes);
    }

    public override bool Update()
    {
        // The speed is re-read from playerInfo each frame, so changes take effect on the next
        // Update.
        m_stateMachine.ChangeSpeed(0, 0, GameLogic.GetInstance().playerInfo.speed);

        return false;
    }
}
