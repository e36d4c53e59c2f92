/*
 * Runs the wolf ride power-up for a time taken from WolfTime by the wolf's upgrade level. When the
 * timer runs out, Update calls FinishState itself. That starts the dismount at once, or waits for
 * the next LandEvent if StateJumping is active; either way it queues StateInvincible. The machine
 * drops the state only after the dismount-finish event. Until then, OnEndAllStates can force that
 * finish through EndState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateRideWolfPW : StatePW
{
    protected static List<System.Type> m_constraints;

    RidingState m_state;
    public RidingState state
    {
        get
        {
            return m_state;
        }
    }

    bool m_dismountComplete;

    public StateRideWolfPW() {}

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);

        MapType map = GameLogic.GetInstance().gameObject.GetComponent<MapManager>().GetMapType();
        SIInapPurchaseModule player = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        AnimalSpirit animal = AnimalSpirit.WOLF;
        string animalID = GlobalFunctions.ConvertAnimalSpiritToAnimalID(animal);
        m_time = Constants.GetInstance().WolfTime[player.GetObjectUpgradeLevel(animalID)];

        // Requires an EventServer.MountType as the first parameter.
        EventServer.AnimalMountStart(animal, (EventServer.MountType)parameters[0]);

        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time);
        
        m_dismountComplete = false;
        EventServer.DuringWolf(true);
        m_state = RidingState.MOUNTING;
        GameLogic.GetInstance().playerInfo.isGrindAvailable = false;
        
    }

    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.HIGH_JUMP;
    }

    protected override void RegisterEvents()
    {
        EventServer.AnimalMountFinishEvent += HandleAnimalMountFinishEvent;
        EventServer.AnimalDismountFinishEvent += HandleAnimalDismountFinishEvent;
    }

    protected override void UnregisteredEvents()
    {
    }

    void HandleAnimalMountFinishEvent (AnimalSpirit animalSpirit, EventServer.MountType mountType)
    {
        // Removes itself after firing once; the next Init subscribes it again.
        EventServer.AnimalMountFinishEvent -= HandleAnimalMountFinishEvent;
        m_state = RidingState.RIDING;
    }

    void HandleAnimalDismountFinishEvent (AnimalSpirit animalSpirit)
    {
        m_dismountComplete = true;
        EventServer.OnEndAllStates -= EndState;
        EventServer.AnimalDismountFinishEvent -= HandleAnimalDismountFinishEvent;
    }
    
    /// <summary>
    /// Unlike the buffalo ride, m_isFinished plays no part here, so the timer alone decides.
    /// </summary>
    public override bool Update()
    {
        bool finish = base.Update();

        if (finish)
        {
            // Called every frame after expiry; the m_isFinished guard makes every call after the
            // first return at once.
            FinishState();
        }

        return (finish && m_dismountComplete);
    }

    public override void FinishState()
    {
        if (m_isFinished == true)
            return;

        // A mid-air dismount is deferred until landing.
        if(m_stateMachine.HasState(typeof(StateJumping)))
        {
            EventServer.LandEvent += HandleLandEvent;
        }
        else
        {
            HandleLandEvent(true);
        }

        AudioManager.Instance.StopAllRandomAnimalLoops();
        base.FinishState();
        // Removed again by HandleAnimalDismountFinishEvent once the dismount completes.
        EventServer.OnEndAllStates += EndState;
    }

    /// <summary>
    /// Landing events with activate false are ignored, and the handler stays subscribed until a
    /// true one arrives.
    /// </summary>
    void HandleLandEvent(bool activate)
    {
        if (activate)
        {
            m_state = RidingState.DISMOUNTING;
            EventServer.AnimalDismountStart(AnimalSpirit.WOLF);
            EventServer.LandEvent -= HandleLandEvent;
            m_stateMachine.SendState<StateInvincible>();
        }
    }

    private void EndState()
    {
        EventServer.AnimalDismountFinish(AnimalSpirit.WOLF);
    }

    /// <summary>
    /// Unlike the buffalo's list, StateJumping does not block a wolf ride. Its own type is listed
    /// so rides don't stack.
    /// </summary>
    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>()
            {
                typeof(StateGiftToSpirit),
                typeof(StateDying),
                typeof(StateFlyingPW),
                typeof(StateSuperStartPW),
                typeof(StateRideBuffaloPW),
                typeof(StateRideWolfPW)
            };
        }
        return m_constraints;
    }
}
