/*
 * Runs the super-start power-up. Init clears every other state, queues StateGrounded and moves the
 * player to the PlayerSuperStart layer. It sets a distance to cover from SuperStartBoosterFeets by
 * upgrade level. Each frame, SuperStart pushes the player forward at booster speed with y pinned
 * to 0. Once that distance is passed and a raycast finds ground, it queues StateInvincible, clears
 * nearby objects and finishes. FinishState restores the Player layer and queues forward movement
 * and ground checking.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateSuperStartPW : StatePW
{
    protected static List<System.Type> m_constraints;

    float m_lastSpeed;
    float m_speed;    

    float m_feetsAcum;

    Transform playerTransform;

    Transform PlayerTransform
    {
        get
        {
            if (playerTransform == null)
            {
                playerTransform = m_stateMachine.player.transform;
            }
            return playerTransform;
        }
    }
    int m_playerLayer;
    int m_superStartLayer;

    public StateSuperStartPW()
	{
        // Runs per instance, and the machine caches one instance per type.
        m_playerLayer = LayerMask.NameToLayer("Player");
        m_superStartLayer = LayerMask.NameToLayer("PlayerSuperStart");
	}

    private GameLogic m_gameLogic
    {
        get
        {
            return GameLogic.GetInstance();
        }
    }

    private PlayerInfo m_playerInfo
    {
        get
        {
            return m_gameLogic.playerInfo;
        }
    }

    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>()
            {
                typeof(StateGiftToSpirit),
                typeof(StateDying)
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, params object[] parameters)
    {
        base.Init(stateMachine, parameters);
        // With every other state removed, no active state can match StateGrounded's constraints.
        m_stateMachine.RemoveStatesInsteadOf(typeof(StateSuperStartPW));
        m_stateMachine.SendState(typeof(StateGrounded));        
        m_feetsAcum = 0;
        m_lastSpeed = m_playerInfo.speed;
        m_speed = Constants.GetInstance().SuperStartBoosterSpeed;
        
        GameLogic.GetInstance().player.layer = m_superStartLayer;
        EventServer.DuringSuperStart(true);

        SIInapPurchaseModule module = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        string superStart = GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START);
        module.TakeProduct(superStart, 1);

        // Here m_time is a distance, not seconds; the overridden Update never runs StatePW's
        // timer.
        m_time = Constants.GetInstance().SuperStartBoosterFeets[module.GetObjectUpgradeLevel(superStart)];

        // Distance over speed gives the HUD a duration, so 300 over 60 shows 5 seconds.
        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time/m_speed);
    }

    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.SUPER_START;
    }
    
    public override bool Update()
    {
        SuperStart();
        return m_isFinished;
    }

    public override void FinishState()
    {
        base.FinishState();

        EventServer.DuringSuperStart(false);

        m_stateMachine.SendState(typeof(StateMovingForward));
        m_stateMachine.SendState(typeof(StateCheckGround));

        GameLogic.GetInstance().player.layer = m_playerLayer;
    }

    protected void SuperStart()
    {
        // Grows by the same step the position moves: speed 60 at 0.02 s adds 1.2.
        m_feetsAcum += Time.deltaTime * m_speed;
        var pos = PlayerTransform.position;
        pos.z += m_speed * Time.deltaTime;
        pos.y = 0;
        PlayerTransform.position = pos;
               
        if(m_feetsAcum > m_time)
        {
            var top = new Vector3(pos.x, pos.y + 1, pos.z);
            // Casts one unit down from one unit above y 0, so only ground at the player's level
            // counts. Until it hits, the boost continues.
            var hit = Physics.Raycast(top, Vector3.down, 1);
            if(hit)
            {
                m_speed = m_lastSpeed;
                var aux = PlayerTransform.position;
                aux.y += 3;
                m_playerInfo.DestroyObjectsNearPlayer(aux);
                m_stateMachine.SendState<StateInvincible>();
                
                m_isFinished = true;
            }
        }
    }
}
