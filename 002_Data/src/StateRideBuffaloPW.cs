/*
 * Runs the buffalo ride power-up, with a duration taken from BuffaloTime by the upgrade level of
 * the animal chosen for the current map. MOUNTING lasts until the mount-finish event and RIDING
 * until the timer ends or m_isFinished is set. The switch to DISMOUNTING queues StateInvincible,
 * stops the run loop and starts the dismount. The machine only sees the state as done after the
 * dismount-finish event. Init also sets the player invincible and turns grinding off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateRideBuffaloPW : StatePW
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
    public StateRideBuffaloPW() {}

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);

        AudioManager.Instance.PlayOne(AudioManager.Clip.ANIMAL_Buffalo_Mount);
        AudioManager.Instance.PlayLoop(AudioManager.Loop.ANIMAL_Buffalo_Run_Loop);
        MapType map = GameLogic.GetInstance().gameObject.GetComponent<MapManager>().GetMapType();
        SIInapPurchaseModule player = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        AnimalSpirit animal = GlobalFunctions.ConvertMapTypeToRideAnAnimalSpirit(map);
        string animalID = GlobalFunctions.ConvertAnimalSpiritToAnimalID(animal);
        // The upgrade level indexes the duration table, so level 2 reads BuffaloTime[2] seconds.
        m_time = Constants.GetInstance().BuffaloTime[player.GetObjectUpgradeLevel(animalID)];

        // Requires the sender to pass an EventServer.MountType as the first parameter.
        EventServer.AnimalMountStart(animal, (EventServer.MountType)parameters[0]);

        MenuHUDScreen.ActivePowerUp(m_powerUpType, m_time);

        m_dismountComplete = false;
        EventServer.DuringBuffalo(true);
        m_state = RidingState.MOUNTING;
        GameLogic.GetInstance().playerInfo.isInvincible = true;
        GameLogic.GetInstance().playerInfo.isGrindAvailable = false;
    }



    protected override void AssignPowerUpType()
    {
        m_powerUpType = PowerUpType.INVINCIBLE;
    }

    protected override void RegisterEvents()
    {
        EventServer.AnimalMountFinishEvent += HandleAnimalMountFinishEvent;
        EventServer.AnimalDismountFinishEvent += HandleAnimalDismountFinishEvent;
    }

    void HandleAnimalMountFinishEvent (AnimalSpirit animalSpirit, EventServer.MountType mountType)
    {
        // Removes itself so the handler runs once per activation; the next Init subscribes it
        // again through RegisterEvents.
        EventServer.AnimalMountFinishEvent -= HandleAnimalMountFinishEvent;
        m_state = RidingState.RIDING;
    }

    void HandleAnimalDismountFinishEvent (AnimalSpirit animalSpirit)
    {
        m_dismountComplete = true;
        // Also drops the OnEndAllStates hook that FinishState may have added, since the dismount
        // is done.
        EventServer.OnEndAllStates -= EndState;
        EventServer.AnimalDismountFinishEvent -= HandleAnimalDismountFinishEvent;
    }

    public override bool Update()
    {
        bool finish = base.Update() || m_isFinished;

        // Only leaves RIDING, so a timer that runs out during MOUNTING waits until the mount
        // finishes before dismounting.
        if (finish && m_state == RidingState.RIDING)
        {
            m_state = RidingState.DISMOUNTING;
            m_stateMachine.SendState<StateInvincible>();
            AudioManager.Instance.StopLoop(AudioManager.Loop.ANIMAL_Buffalo_Run_Loop);
            EventServer.AnimalDismountStart(AnimalSpirit.BUFFALO);
        }

        return (finish && m_dismountComplete);
    }

    /// <summary>
    /// The early return keeps repeated calls from adding handlers twice. While the dismount is
    /// unfinished, EndState is hooked to OnEndAllStates so that event can force the
    /// dismount-finish.
    /// </summary>
    public override void FinishState()
    {
        if (m_isFinished == true)
            return;
        
        if (!m_dismountComplete)
            EventServer.OnEndAllStates += EndState;
        base.FinishState();
    }

    private void EndState()
    {
        EventServer.AnimalDismountFinish(AnimalSpirit.BUFFALO);
    }

    /// <summary>
    /// Its own type is listed, so a second buffalo ride is refused while one is active, even though
    /// SendState lets power-ups past the already-active check.
    /// </summary>
    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>()
            {
                typeof(StateJumping),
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
