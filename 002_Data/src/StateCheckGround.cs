/*
 * Per-frame ground test that switches the player between the grounded and falling states. Each
 * Update reads the CharacterController's isGrounded flag, removes the states that belong to the
 * other case, and sends StateGrounded or StateFalling to match. An invincible player below y 0 is
 * lifted to 0 and counted as grounded.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateCheckGround : State {
	protected static List<System.Type> m_constraints;

    private Transform playerTransform;
    private CharacterController playerCharacterController;

    private Transform PlayerTransform {
        get {
            if (playerTransform == null) {
                playerTransform = m_stateMachine.player.transform;
            }

            return playerTransform;
        }
    }

    private CharacterController PlayerCharacterController {
        get {
            if (playerCharacterController == null) {
                playerCharacterController = m_stateMachine.player.GetComponent<CharacterController>();
            }

            return playerCharacterController;
        }
    }
    

	public static List<System.Type> GetConstraints() {
		if (m_constraints == null) {
			m_constraints = new List<System.Type>{ 
				typeof(StateDropIn),
                typeof(StateEagleDropIn),
				typeof(StateGiftToSpirit),
				typeof(StateDying)
			};
		}
		return m_constraints;
	}

	public override void Init(StateMachine stateMachine, object[] parametes = null) {
		base.Init(stateMachine, parametes);
	}

	public override bool Update() {
		CheckIsGrounded();
		return (m_isFinished);
	}
	
	private void CheckIsGrounded() {
        bool isInvincible = GameLogic.GetInstance().playerInfo.isInvincible;
        // Only invincible players get this pass: at y -0.3 an invincible player is snapped to y 0
        // and treated as grounded, while a normal player is left to isGrounded.
        bool penlatyPass = isInvincible? PlayerTransform.position.y < 0 : false;
        if (penlatyPass) {
            PlayerTransform.position = new Vector3(PlayerTransform.position.x, 0, PlayerTransform.position.z);
        }
        if (PlayerCharacterController.isGrounded || penlatyPass) {
			m_stateMachine.RemoveState(typeof(StateFalling));
			m_stateMachine.RemoveState(typeof(StateGoingDown));
			m_stateMachine.SendState<StateGrounded>();
		} else {
			// Leaving the ground also cancels any ramp state, along with the grounded state.
			m_stateMachine.RemoveState(typeof(StateOnRamp));
			m_stateMachine.RemoveState(typeof(StateGrounded));
			m_stateMachine.SendState<StateFalling>();
		}
	}
}
