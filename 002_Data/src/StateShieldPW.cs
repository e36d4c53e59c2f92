/*
 * Runs the shield power-up. Init consumes one shield from the purchase module and reads the
 * duration from ShieldTime by upgrade level. It shows that duration on the HUD and raises
 * DuringShield(true). The inherited timer ends the state, and FinishState raises
 * DuringShield(false).
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateShieldPW : StatePW 
{

    protected static List<System.Type> m_constraints;

    /// <summary>
    /// SendState exempts StateShieldPW from the power-up re-send rule, so a second shield is
    /// refused while one is active.
    /// </summary>
    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>()
            {
                typeof(StateGiftToSpirit),
                typeof(StateDying),
                typeof(StateSuperStartPW),
                typeof(StateFlyingPW),
                typeof(StateRideBuffaloPW)
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);
        EventServer.DuringShield(true);
        SIInapPurchaseModule module = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        string shield = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SHIELD);
        module.TakeProduct(shield, 1);
        
        m_time =  Constants.GetInstance().ShieldTime[module.GetObjectUpgradeLevel(shield)];

        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time);
    }

    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.SHIELD;
    }

    public override void FinishState()
    {
        base.FinishState();
        EventServer.DuringShield(false);
    }


}
