/*
 * Eagle-carried entry sequence. Init takes over movement, announces the eagle drop-in, disables
 * pause and the in-game menu, and starts one LeanTween move along the eagle path. The move's
 * completion sets the player's height, starts the player moving and finishes the state.
 * FinishState points the blob shadow at the skateboard, restores pause and menu, and sends the
 * forward-moving and ground-check states.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateEagleDropIn : State {
	protected static List<System.Type> m_constraints;
    private Transform playerTransform;
    private HUDScreen menuHUDScreen;
    
    private HUDScreen MenuHUDScreen {
        get {
            if (menuHUDScreen == null) {
                menuHUDScreen = newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>() as HUDScreen;
            }

            return menuHUDScreen;
        }
    }

    private Transform PlayerTransform {
        get {
            if (playerTransform == null) {
                playerTransform = m_stateMachine.player.transform;
            }

            return playerTransform;
        }
    }

	public static List<System.Type> GetConstraints() {
		if (m_constraints == null) {
			m_constraints = new List<System.Type>{
                typeof(StateDropIn),
				typeof(StateGiftToSpirit),
				typeof(StateDying)
			};
		}
		return m_constraints;
	}
	
	public override void Init(StateMachine stateMachine, object[] parameters) {
		base.Init(stateMachine, parameters);
        overridesMovement = true;
		EventServer.EagleDropIn(true);
        MenuHUDScreen.DeactivePause();
        GameLogic.GetInstance().isPauseAvailable = false;
        GameLogic.GetInstance().isInGameMenuAvailable = false;
        // Unlike StateDropIn, the move starts here without waiting for an event.
        EagleDropIn();
	}

	public override bool Update() {

		return m_isFinished;
	}
	
	public override void FinishState() {
		base.FinishState();
        BlobShadowManager.Instance.SetFollowTarget(BlobShadowTargetType.SKATEBOARD);
		MenuHUDScreen.ActivePause();
		GameLogic.GetInstance().isPauseAvailable = true;
        GameLogic.GetInstance().isInGameMenuAvailable = true;
        m_stateMachine.SendState(typeof(StateMovingForward));
        m_stateMachine.SendState(typeof(StateCheckGround));
	}
    
    private void EagleDropIn() {
        LeanTweenPath ltPath = LTAnimations.Instance.ltPaths[ LTAnimationID.CHARACTER_EAGLE_DROP_IN];
		// Starts 0.2 s after Init and runs 3.2 s with ease-in, so the landing comes about 3.4 s
		// after the state begins.
		LeanTween.move(m_stateMachine.player, ltPath.vec3, 3.2f).setOrientToPath(false).setDelay(0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(OnDropInComplete);
    }

    private void OnDropInComplete() 
    {
        Vector3 currPos = PlayerTransform.position;
        // Forces the landing height to 0.08, wherever the path ended, before movement resumes.
        currPos.y = 0.08f;
        PlayerTransform.position = currPos;
		GameLogic.GetInstance().StartPlayerMoving();
		m_isFinished = true;
	}
}
