/*
 * Runs the slow-time power-up. Init consumes one item, sets Time.timeScale to 0.7 and takes the
 * duration from Constants.SlowTime. Update counts down in real seconds and flags the state
 * finished at zero. FinishState restores timeScale to 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateSlowTimePW : StatePW
{
    protected static List<System.Type> m_constraints;

    public StateSlowTimePW() {}

    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>()
            {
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
        SIInapPurchaseModule module = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        module.TakeProduct(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SLOWTIME), 1);
        Time.timeScale = 0.7f;
        m_time = Constants.GetInstance().SlowTime;
        EventServer.SlowTime(true);
        
    }

    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.SLOWTIME;
    }
    
    public override bool Update()
    {
        SlowTime();
        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();
        Time.timeScale = 1;
        EventServer.SlowTime(false);
    }

    protected void SlowTime()
    {
        // deltaTime is already scaled by 0.7, so dividing by 0.7 counts real seconds. A real 0.1 s
        // frame gives deltaTime 0.07, and 0.07 / 0.7 subtracts 0.1.
        m_time -= Time.deltaTime/0.7f;
        if (m_time > 0)
        {
            UpdateBoosterTime(m_time);
        }
        else
        {
            Time.timeScale = 1;
            m_isFinished = true;
        }
    }
}
