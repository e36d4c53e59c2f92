/*
 * Death state that picks a death animation from the obstacle that was hit, then drives the
 * player's speed until the game reports the player died. Init classifies the death as a hole, a
 * boulder or buffalo, or a raycast choice between high and low crash; each choice sets global
 * gravity, a speed curve and an event. Init then calls RemoveStatesInsteadOf with its own type,
 * disables pause, booster and menu, and quiets the audio. Update applies the per-type speed until
 * PlayerDiedEvent sets m_isFinished, after which FinishState raises Death and calls
 * GameLogic.PlayerDies.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class StateDying : State {

    private enum DeathType
    {
        FALLING,
        HIGH_CRASH,
        LOW_CRASH,
        BOULDER_CRASH,
    }

    /// <summary>
    /// Tweened from 0 to 1 by DOTween and used as the Lerp factor from m_startSpeed to zero.
    /// </summary>
    public float animationLerp { get; set; }

    protected static List<System.Type> m_constraints;
	protected Vector3 m_collisionPos;
	private DeathType m_deathType;
    private Vector3 m_startSpeed;

    public static List<System.Type> GetConstraints()
    {
        if (m_constraints == null)
        {
            m_constraints = new List<System.Type>
            {
				typeof(StateGiftToSpirit),
            };
        }
        return m_constraints;
    }

    public override void Init(StateMachine stateMachine, object[] parameters)
    {
        base.Init(stateMachine, parameters);

        // parameters[0] must be a HitableObstacles.ObstacleType; HOLE, BOULDER and BUFFALO get
        // their own deaths, and every other type goes through the raycast test.
        HitableObstacles.ObstacleType obstacleType = (HitableObstacles.ObstacleType)parameters[0];

        // Reset before any tween starts, so each death curve runs from 0.
        animationLerp = 0;
        if (obstacleType == HitableObstacles.ObstacleType.HOLE)
        {
            FallDeath();
        }
        else if(obstacleType == HitableObstacles.ObstacleType.BOULDER || obstacleType == HitableObstacles.ObstacleType.BUFFALO)
        {
            BoulderCrashDeath();
        }
        else
        {
            CheckGroundDeath();
        }
        m_stateMachine.RemoveStatesInsteadOf(typeof(StateDying));
        m_collisionPos = m_stateMachine.player.transform.position;
        
        HUDScreen menuHUDScreen = newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>() as HUDScreen;
        menuHUDScreen.DeactivePause();
        menuHUDScreen.ChangeBoosterState(false);
        GameLogic.GetInstance().isPauseAvailable = false;
        GameLogic.GetInstance().isInGameMenuAvailable = false;
		AudioManager.Instance.StopAllLoops();
        MusicManager.Instance.EnableLowPassFilter();

		EventServer.DeathStateInit();
    }

protected override void RegisterEvents()
{
		EventServer.PlayerDiedEvent += EndGame;		
}

protected override void UnregisteredEvents() 
{
		EventServer.PlayerDiedEvent -= EndGame;
}

public override bool Update() 
{
        // BOULDER_CRASH has no case, so this state writes no speed for it.
        switch (m_deathType)
        {
        case DeathType.FALLING:
            FallUpdate();
            break;
        case DeathType.HIGH_CRASH:
            HighCrashUpdate();
            break;
        case DeathType.LOW_CRASH:
            LowCrashUpdate();
            break;
        }
        return (m_isFinished);
}
    
    public override void FinishState()
    {
    	base.FinishState();
		EventServer.Death();
		GameLogic.GetInstance().PlayerDies();

    }

    private void CheckGroundDeath()
    {
        Vector3 pos = GameLogic.GetInstance().playerInfo.Position;
        pos.y += 1.75f;

        Vector3 posLeft = pos;
        Vector3 posRight = pos;
        posLeft.x -= 0.125f;
        posRight.x += 0.125f;

        // Three 1-unit forward rays at head height, 0.125 apart sideways: for a player at (2, 0,
        // 10) they start at x 1.875, 2 and 2.125 with y 1.75, and reach z 11. Any hit counts as a
        // high crash.
        bool hitMiddle = Physics.Raycast(posLeft, Vector3.forward, 1.0f) || Physics.Raycast(pos, Vector3.forward, 1.0f) || Physics.Raycast(posRight, Vector3.forward, 1.0f);

        Debug.DrawRay(posLeft, Vector3.forward, Color.red, 1000);
        Debug.DrawRay(pos, Vector3.forward, Color.red, 1000);
        Debug.DrawRay(posRight, Vector3.forward, Color.red, 1000);
        if (hitMiddle)
        {
            HighCrashDeath();
        }
        else
        {
            posLeft.y -= 1.6f;
            pos.y -= 1.6f;
            posRight.y -= 1.6f;
            LowCrashDeath();
        }
    }

    private void FallDeath()
    {
        m_startSpeed = -Vector3.up + Vector3.forward * GameLogic.GetInstance().playerInfo.speed;
        DOTween.To(()=> animationLerp, x => animationLerp = x, 1, 2f);
        // Physics.gravity is global, so these death settings change gravity for every rigidbody in
        // the scene.
        Physics.gravity = Vector3.up * 0.350f;
        m_startSpeed = Vector3.zero;
        EventServer.DeathFall();
        m_deathType = DeathType.FALLING;

    }
    private void HighCrashDeath()
    {
        Physics.gravity = Vector3.up * 0.2f - Vector3.forward * 0.5f;
        m_deathType = DeathType.HIGH_CRASH;
        EventServer.HighCrashing();
    }
    private void LowCrashDeath()
    {
        Physics.gravity = Vector3.up * 0.3f;
        m_deathType = DeathType.LOW_CRASH;
        m_startSpeed = Vector3.up + Vector3.forward * GameLogic.GetInstance().playerInfo.speed;
        // With player speed 20 the start speed is (0, 1, 20); halfway through the 1 s tween
        // LowCrashUpdate sets (0, 0.5, 10), and it reaches zero at 1 s.
        DOTween.To(()=> animationLerp, x => animationLerp = x, 1, 1f);
        EventServer.LowCrashing();
    }
    
    private void BoulderCrashDeath()
    {
        Physics.gravity = Vector3.up * 0.2f - Vector3.forward * 0.5f;
        m_deathType = DeathType.BOULDER_CRASH;
        
        EventServer.BoulderCrashing();
    }

    private void EndGame()
    {
        m_isFinished = true;
    }
    
    private void FallUpdate()
    {
        //DEATH BY FALL
        m_stateMachine.Speed = Vector3.Lerp(m_startSpeed, Vector3.zero, animationLerp);
    }
    private void HighCrashUpdate()
    {
    //DEATH BY HIGH COLLITION
        m_stateMachine.Speed = Vector3.zero;
    }
    private void LowCrashUpdate()
    {
    //DEATH BY LOW COLLITION
        m_stateMachine.Speed = Vector3.Lerp(m_startSpeed, Vector3.zero, animationLerp);
    }
}
