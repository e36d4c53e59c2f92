/*
 * Runs the coins multiplier power-up as a timed state. It signals its start and end through the
 * event server and reads its duration from a table indexed by the power-up's upgrade level. While
 * the state is active, coin counts passed through GetMultipliedCoins are doubled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateCoinMultiplier : StatePW
{
    protected static List<Type> m_constraints;
    /// <summary>
    /// Fixed factor for every pickup; with 2, a pickup worth 5 coins yields 10.
    /// </summary>
    private const int MULTIPLIER = 2;

    public static List<Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<Type>()
            {
                typeof(StateGiftToSpirit),
                typeof(StateDying),
                typeof(StateSuperStartPW),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);
        EventServer.DuringCoinMultiplier(true);

        SIInapPurchaseModule inappModule = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        string powerUpID = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.COINS_MULTIPLIER);
        // The upgrade level is used directly as an index, so the table needs an entry for every
        // level the module can report.
        m_time = Constants.GetInstance().CoinsMultiplier[inappModule.GetObjectUpgradeLevel(powerUpID)];

        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time);
    }
    
    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.COINS_MULTIPLIER;
    }

    public override void FinishState()
    {
        base.FinishState();
        EventServer.DuringCoinMultiplier(false);
    }

    /// <summary>
    /// Plain int multiplication in the default unchecked context, so a count above half of
    /// int.MaxValue wraps to a negative result.
    /// </summary>
    public int GetMultipliedCoins(int coins)
    {
        return coins * MULTIPLIER;
    }

}
