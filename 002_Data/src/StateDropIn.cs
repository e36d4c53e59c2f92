/*
 * Opening drop-in sequence. Init takes over movement, removes forward motion, announces the
 * drop-in and disables pause and the in-game menu. The state then idles until the WalkingOnDropIn
 * event runs two chained LeanTween moves, and their completion starts the player moving and
 * finishes the state. FinishState restores pause, the menu, and the forward-moving and
 * ground-check states.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateDropIn : State 
{

    protected static List<System.Type> m_constraints;
    private HUDScreen menuHUDScreen;
    public ParticleSystem ps;
    
    /// <summary>
    /// Looked up lazily from the in-game UI and cached, so the later ActivePause call reuses the
    /// same screen.
    /// </summary>
    private HUDScreen MenuHUDScreen {
        get {
            if (menuHUDScreen == null) {
                menuHUDScreen = newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>() as HUDScreen;
            }

            return menuHUDScreen;
        }
    }

    public static List<System.Type> GetConstraints() 
    {
        if (m_constraints == null) 
        {
            m_constraints = new List<System.Type>{
                typeof(StateEagleDropIn),
				typeof(StateGiftToSpirit),
				typeof(StateDying)
            };
        }
        return m_constraints;
    }
    
    public override void Init(StateMachine stateMachine, object[] parameters) 
    {
        base.Init(stateMachine, parameters);
        m_stateMachine.RemoveState(typeof(StateMovingForward));
        overridesMovement = true;
		EventServer.DroppingIn(true);
        MenuHUDScreen.DeactivePause();
        GameLogic.GetInstance().isPauseAvailable = false;
        GameLogic.GetInstance().isInGameMenuAvailable = false;
    }

protected override void RegisterEvents() 
    {
		// Handlers added here must be removed with the same method in UnregisteredEvents, so the
		// state keeps no stale subscription.
		EventServer.WalkingOnDropIn += DropInWalk;
    }

    protected override void UnregisteredEvents() 
    {
		EventServer.WalkingOnDropIn -= DropInWalk;
    }
    
    public override bool Update() 
    {
        return m_isFinished;
    }
    
    public override void FinishState() 
    {
        base.FinishState();
        EventServer.DroppingIn(false);
        MenuHUDScreen.ActivePause();
        GameLogic.GetInstance().isPauseAvailable = true;
        GameLogic.GetInstance().isInGameMenuAvailable = true;
        m_stateMachine.SendState(typeof(StateMovingForward));
        m_stateMachine.SendState(typeof(StateCheckGround));
    }

	private void DropInWalk() {
        LeanTweenPath ltPath = LTAnimations.Instance.ltPaths[ LTAnimationID.CHARACTER_DROP_IN];
		LeanTweenPath ltPath2 = LTAnimations.Instance.ltPaths[ LTAnimationID.CHARACTER_DROP_IN_2];
		float delay = 0.5f;
		LeanTween.move(m_stateMachine.player, ltPath.vec3, delay).setOrientToPath(false).setEase(LeanTweenType.easeOutSine);
		// The 0.5 s delay equals the first tween's duration, so the second leg starts as the first
		// ends: 0.5 s easing out plus 3 s easing in, 3.5 s in all before OnDropInComplete runs.
		LeanTween.move(m_stateMachine.player, ltPath2.vec3, 3f).setOrientToPath(false).setEase(LeanTweenType.easeInSine).setDelay(delay).setOnComplete(OnDropInComplete);
	}

	private void OnDropInComplete() {
		GameLogic.GetInstance().StartPlayerMoving();
		m_isFinished = true;
	}
}
