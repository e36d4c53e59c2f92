/*
 * Plays and stops audio loops as animals are mounted, moved and dismounted, and tracks whether a
 * dismount is in progress in a flag that subclasses can read. RegisterEvents attaches the handlers
 * to the static EventServer events. DismountFinish detaches them and calls the overridable
 * ResetAllAnimations hook. If the player is alive, it also plays the landing sound and restarts
 * the forward loop. Virtual handlers and the empty hooks let derived classes add animal-specific
 * animation on top of the sound handling.
 */
using UnityEngine;

public class CharacterAnimalAnimation : AbstractAnimation
{
    Transform m_transformComponent;
    /// <summary>
    /// Looks up the component's transform on the first read and caches it, so later reads reuse the
    /// stored reference.
    /// </summary>
    protected Transform m_transform
    {
        get
        {
            if (m_transformComponent == null)
            {
                this.m_transformComponent = transform;
            }
            return this.m_transformComponent;
        }
    }

    protected bool m_isDismounting = false;

    /// <summary>
    /// Each call adds four handlers. Calling it twice without DismountFinish in between attaches
    /// every handler twice, and each event then runs it twice.
    /// </summary>
    public void RegisterEvents()
    {
        EventServer.AnimalMountStartEvent += AnimalMountStart;
        EventServer.AnimalDismountStartEvent += AnimalDismountStart;
        EventServer.AnimalDismountFinishEvent += AnimalDismountFinish;
        EventServer.AnimalMoveEvent += AnimalMove;
    }

    public virtual void HandleAvoidObstacleEvent(EventServer.MovementType movementType)
    {
    }

    protected virtual void AnimalMountStart(AnimalSpirit animalSpirit, EventServer.MountType mountType)
    {
        AudioManager.Instance.StopLoop(AudioManager.Loop.SFX_Forward);
        AudioManager.Instance.PlayRandomAnimalLoop();
    }

    protected virtual void AnimalMove(EventServer.MovementType movementType)
    {
        // The animal loop plays only while the state machine holds one of the three riding
        // power-up states. Movement in any other state makes no sound here.
        if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideBuffaloPW)) ||
            GameLogic.GetInstance().stateMachine.HasState(typeof(StateFlyingPW)) ||
            GameLogic.GetInstance().stateMachine.HasState(typeof(StateRideWolfPW)))
        {
            AudioManager.Instance.PlayRandomAnimalLoop();
        }
    }

    protected virtual void AnimalDismountStart(AnimalSpirit animalSpirit)
    {
        AudioManager.Instance.StopAllRandomAnimalLoops();
        // Set when a dismount starts and cleared when it finishes, or by DismountFinish.
        m_isDismounting = true;
    }

    protected virtual void AnimalDismountFinish(AnimalSpirit animalSpirit)
    {
        m_isDismounting = false;
    }

    public void ResetAnimation(string boolName)
    {
        this.animator.SetBool(boolName, false);
    }

    public virtual void DismountFinish()
    {
        ResetAllAnimations();

        if (!GameLogic.GetInstance().playerInfo.isDead)
        {
            AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_Land);
            AudioManager.Instance.PlayLoop(AudioManager.Loop.SFX_Forward);
        }

        // Removes exactly the handlers RegisterEvents added. This instance ignores animal events
        // until RegisterEvents is called again.
        EventServer.AnimalMountStartEvent -= AnimalMountStart;
        EventServer.AnimalMoveEvent -= AnimalMove;
        EventServer.AnimalDismountStartEvent -= AnimalDismountStart;
        EventServer.AnimalDismountFinishEvent -= AnimalDismountFinish;
        m_isDismounting = false;
    }

    public virtual void ResetAllAnimations()
    {
    }
}
