/*
 * Runs the coin magnet power-up as a timed state. On entry it signals that the magnet is active,
 * tints the environment over 0.7 seconds and takes one magnet from the player's stock. It then
 * sets its duration from the magnet's upgrade level. On exit it restores the gameplay colours and
 * clears the active signal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateCoinMagnet : StatePW
{
    /// <summary>
    /// Built on the first call to GetConstraints, then shared by every instance of this state.
    /// </summary>
    protected static List<Type> m_constraints;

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
        EventServer.DuringCoinMagnet(true);

        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.COIN_MAGNET, 0.7f);

        SIInapPurchaseModule inappModule = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        string powerUpID = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.COINMAGNET);
        // One magnet is taken each time the state starts, before the duration is looked up.
        inappModule.TakeProduct(powerUpID, 1);

        // The upgrade level is used directly as an index into the duration table, so the table
        // needs an entry for every level the module can report.
        m_time = Constants.GetInstance().CoinMagnetTime[inappModule.GetObjectUpgradeLevel(powerUpID)];

        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time);
    }

    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.COINMAGNET;
    }

    public override void FinishState()
    {
        base.FinishState();
        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, 1f);
        EventServer.DuringCoinMagnet(false);
        
    }
}
