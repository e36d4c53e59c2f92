/*
 * Player state that carries the character along a BirdJump arc passed in as the first Init
 * parameter. Init pins the jump's start to the player, removes the ground, falling,
 * forward-moving, buffalo and grounded states, and locks the in-game menu. Each Update then
 * advances the jump, writes its y and z onto the player while keeping x, and reports done once
 * progress reaches 1 or a bird switch lands off position. FinishState unlocks the menu and, only
 * if m_isFinished is set, sends back forward movement and ground checking.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateBirdJump : State
{

    protected static List<System.Type> m_constraints;
    private BirdJump m_birdJump;
    private Transform playerTransform;

    private Transform PlayerTransform {
        get {
            if (playerTransform == null) {
                playerTransform = m_stateMachine.player.transform;
            }

            return playerTransform;
        }
    }

    public static List<System.Type> GetConstraints() 
    {
        if (m_constraints == null) 
        {
            m_constraints = new List<System.Type>{
				typeof(StateDropIn),
				typeof(StateSuperJump),
				typeof(StateGiftToSpirit),
				typeof(StateDying),
                typeof(StateSuperStartPW),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters) {
        base.Init(stateMachine, parameters);
        // parameters must hold a BirdJump at index 0; any other type throws on the cast.
        m_birdJump = (BirdJump)parameters[0];
        m_birdJump.SetStartPosition(PlayerTransform.position);
        
        m_stateMachine.RemoveState(typeof(StateCheckGround));
        m_stateMachine.RemoveState(typeof(StateFalling));
        m_stateMachine.RemoveState(typeof(StateMovingForward));
        m_stateMachine.RemoveState(typeof(StateRideBuffaloPW));
		m_stateMachine.RemoveState(typeof(StateGrounded));
        
        EventServer.BeginingBirdJump(true);
        GameLogic.GetInstance().isInGameMenuAvailable = false;
    }
    public override bool Update() 
    {
        MoveBirdJump();
        return m_isFinished;
    }
    
    public override void FinishState() 
    {
        base.FinishState();
        EventServer.EndingBirdJump(false);
        GameLogic.GetInstance().isInGameMenuAvailable = true;
        if (m_isFinished) {
            m_stateMachine.SendState(typeof(StateMovingForward));
            m_stateMachine.SendState(typeof(StateCheckGround));
        }
    }

    private void MoveBirdJump() {
        m_birdJump.UpdateJump(Time.deltaTime);
        Vector3 forwardSpeed = Vector3.zero;
        forwardSpeed.z = GameLogic.GetInstance().playerInfo.speed;
        m_birdJump.SetSpeed(forwardSpeed);

        Vector3 clonedPos = PlayerTransform.position;
        Vector3 nextPos = m_birdJump.GetNextPos();
        clonedPos.z = nextPos.z;
        clonedPos.y = nextPos.y;

        // From the halfway point of the current segment this event fires on every frame, not just
        // once.
        if (m_birdJump.GetLocalProgress() >= 0.5f) {
            //event Return to surface
            EventServer.EndingBirdJump(true);
        }

        PlayerTransform.position = clonedPos;

        // Finishing takes precedence: on the frame progress reaches 1, the bird-change check is
        // skipped.
        if (m_birdJump.GetProgress() >= 1) {
            m_isFinished = true;
        } else if (m_birdJump.BirdChanged()) {
            if (!m_birdJump.CheckCorrectPosition(clonedPos)) {
                m_isFinished = true;
                // Dropping 0.1 below the jump path (for example y 2.0 to 1.9) and then returning
                // skips the restart events for the new bird.
                clonedPos.y = clonedPos.y - (float)0.1;
                PlayerTransform.position = clonedPos;
                return;
            }
            EventServer.EndingBirdJump(false);
            EventServer.BeginingBirdJump(true);
        }
    }
}
