/*
 * On contact, ends any active buffalo-ride, wolf-ride or flying power-up state. Flying is ended by
 * raising the finish-sky-segment event instead of calling FinishState on the state.
 */
using UnityEngine;

public class HitableBeginSuperJump : HitableObject
{
    private StateMachine m_stateMachine;

    public override void OnHitEnter(PlayerInfo player)
    {
        FinishStateIfActive<StateRideBuffaloPW>();
        FinishStateIfActive<StateRideWolfPW>();
        FinishStateIfActive<StateFlyingPW>();
    }

    /// <summary>
    /// Returns whether state T was active when checked, whichever way it was then ended.
    /// </summary>
    bool FinishStateIfActive<T>() where T : StatePW, new()
    {
        bool isActive = GameLogic.GetInstance().stateMachine.HasState(typeof (T));
        if (isActive)
        {
            var state = GameLogic.GetInstance().stateMachine.GetState<T>();
            if (typeof (T) == typeof (StateFlyingPW))
            {
                EventServer.FinishSkySegment();
            }
            else
            {
                state.FinishState();
            }
        }
        return isActive;
    }
}
