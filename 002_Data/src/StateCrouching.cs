/*
 * Timed duck state. Init skips the crouch entirely when the next lane is a rail; otherwise it
 * loads the duck duration. Update waits until the lane change has completed. On its first such
 * frame it cancels sideways moves, announces the crouch and shrinks the collider to its bottom
 * anchor, then counts the timer down to finish. FinishState sends IncreaseCollider to restore the
 * collider.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateCrouching : State {
	protected static List<System.Type> m_constraints;
	protected bool m_firstTime;
	protected float m_timeRoll;
    private PlayerInfo gameLogicPlayerInfo;

    private PlayerInfo GameLogicPlayerInfo {
        get {
            if (gameLogicPlayerInfo == null) {
                gameLogicPlayerInfo = GameLogic.GetInstance().playerInfo;
            }

            return gameLogicPlayerInfo;
        }
    }

	public static List<System.Type> GetConstraints() {
		if (m_constraints == null) {
			m_constraints = new List<System.Type>{
				typeof(StateSuperJump),
				typeof(StateBirdJump),
				typeof(StateGrinding),
				typeof(StateFalling),
				typeof(StateJumping),
				typeof(StateGoingDown),
				typeof(StateDropIn),
                typeof(StateEagleDropIn),
                typeof(StateSuperStartPW),
                typeof(StateRideBuffaloPW),
                typeof(StateFlyingPW),
                typeof(StateOnRamp),
                typeof(StateOnDoubleRamp),
                typeof(StateGiftToSpirit),
                typeof(StateDying)
			};
		}
		return m_constraints;
	}

	public override void Init(StateMachine stateMachine, object[] parameters) {
        base.Init(stateMachine, parameters);
        var nextLane = GameLogicPlayerInfo.nextLane;
        if (nextLane == PlayerInfo.Path.LeftRail || nextLane == PlayerInfo.Path.RightRail) {
            // Finishing here means Update reports done at once, without shrinking the collider or
            // announcing a crouch.
            m_isFinished = true;
            m_firstTime = false;
            return;
        } else {
    		m_timeRoll = m_stateMachine.GetComponent<MovementParameters>().GetDuckDuration();
    	}
		m_firstTime = true;
	}

	public override bool Update() {
		// The countdown only runs while currentLane equals nextLane, so a pending lane change
		// delays the duck rather than shortening it.
		if (GameLogicPlayerInfo.currentLane == GameLogicPlayerInfo.nextLane) {		
			if (m_firstTime) {
				m_stateMachine.RemoveState(typeof(StateMovingLeft));
				m_stateMachine.RemoveState(typeof(StateMovingRight));
				EventServer.Crouching(true);
				m_firstTime = false;
                EventServer.ReduceCollider(CharacterScript.ColliderAnchor.BOTTOM);
			}
			Crouching();
		}
		return (m_isFinished);
	}
    
    public override void FinishState() 
    {
    	base.FinishState();
    	EventServer.IncreaseCollider();
    }

	private void Crouching() {
		m_timeRoll -= Time.deltaTime;
		// With a 0.6 s duck duration at 60 fps, this ends after about 36 frames.
		if (m_timeRoll <= 0) {
			m_isFinished = true;
		}
	}
}
