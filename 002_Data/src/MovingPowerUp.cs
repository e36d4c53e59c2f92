/*
 * Base for rideable animal power-ups: it moves along the track like an obstacle until the player
 * hits it. It then parents itself under the target, glides into place and stops its own physics
 * stepping. While ridden it listens for its animal's power-up event to slide back off the player,
 * and for dismount-finish or destroy events to remove itself. Mounting one animal raises a global
 * event that makes every other active animal explode away. Reset unhooks every handler so a pooled
 * instance can be activated again.
 */
using UnityEngine;
using DG.Tweening;

public class MovingPowerUp : MovingObstaclesBehaviour
{
    public PowerUpType m_type;
    public bool m_destructOnHit;
    public CharacterAnimalAnimation animalAnimation;

    protected bool m_powerUpActive;
    protected bool m_avoidingObstacle;
    
    private Collider m_mountTrigger;
    
    protected override void OnAwake()
    {
        base.OnAwake();
        m_continueFromCurrentPosition = true;
    }
    
    protected override void Activate()
    {
        base.Activate();
        // The mount trigger is the visibility helper's cached box collider, fetched on first
        // activation. It is re-enabled on every activation because mounting disables it.
        if (m_mountTrigger == null)
        {
            m_mountTrigger = m_visibility.cachedBoxCollider;
        }

        m_mountTrigger.enabled = true;
        m_rigidbody.detectCollisions = true;
        
        // Reset removes this handler only if avoidObstacles is true at that moment, so the flag
        // must be true again before Reset for the handler to be dropped.
        if (m_heightAdjustmentTrigger != null && m_heightAdjustmentTrigger.avoidObstacles)
        {
            m_heightAdjustmentTrigger.AvoidObstacle += HandleAvoidObject;
        }
        
        // Every active animal hears every mount, which lets rivals remove themselves when another
        // one is ridden.
        EventServer.AnimalHasBeenMountedEvent += HandleGlobalAnimalMountEvent;
    }
    
    public override void OnHitEnter(PlayerInfo playerInfo)
    {
        MountPowerUp(true);
        // GetMountType runs after mounting but before playerInfo.PowerUp, so it reads the player's
        // state from before the power-up is applied.
        EventServer.MountType mountType = GetMountType();
        playerInfo.PowerUp(m_type, mountType);
        // The 30-second cooldown makes AvailablePowerUp refuse this animal type while it is still
        // positive.
        GameLogic.GetInstance().SetPowerUpCooldown(m_type, 30f);
    }
    
    void OnTriggerEnter(Collider other)
    {
        // An unmounted animal that reaches a gate explodes away; a mounted one passes through.
        if (!m_powerUpActive && other.CompareTag("GateTrigger"))
        {
            m_visibility.RemoveWithExplodeEffect();
        }
    }
    
    protected virtual void HandleAvoidObject(RaycastHit objectBounds)
    {
    }

    protected override void HandleGroundChange(bool isGrounded)
    {
        base.HandleGroundChange(isGrounded);
        
        if (m_heightAdjustmentTrigger != null && m_heightAdjustmentTrigger.avoidObstacles && m_moveDown)
        {
            // With avoidance on and downward motion flagged, velocity becomes gravity plus forward
            // speed; a speed of 12 gives (0, -9.8, 12).
            m_targetVelocity = Vector3.up * -9.8f + Vector3.forward * m_speed;    
        }
        
        if (isGrounded)
        {
            animalAnimation.ResetAllAnimations();
            animalAnimation.HandleAvoidObstacleEvent(EventServer.MovementType.Land);
        }
    }
    
    private void HandleGlobalAnimalMountEvent(MovingPowerUp movingPowerUp)
    {
        // The event is global, so the mounted instance skips itself and all others explode away.
        if (movingPowerUp != this)
        {
            m_visibility.RemoveWithExplodeEffect();
        }
    }
    
    private void MountPowerUp(bool enable)
    {
        if (!enable)
            return;
        
        // Only these three types subscribe to a power-up event; any other type still mounts but
        // never gets the slide-off tween.
        switch (m_type)
        {
            case PowerUpType.INVINCIBLE:
                EventServer.BuffaloEvent += HandlePowerUpEvent;
                break;
            case PowerUpType.HIGH_JUMP:
                EventServer.WolfEvent += HandlePowerUpEvent;
                break;
            case PowerUpType.SHOOT_UP_AND_FLY:
                EventServer.EagleEvent += HandlePowerUpEvent;
                break;
        }

        m_powerUpActive = true;
        // Parenting first and then tweening the local position to zero over one second glides the
        // animal onto the target instead of snapping it there.
        m_Transform.parent = m_target;
        DOTween.To(() => { return m_Transform.localPosition; } , (Vector3 x) => { m_Transform.localPosition = x; }, Vector3.zero, 1.0f);
        animalAnimation.ResetAllAnimations();
        animalAnimation.RegisterEvents();
        // With the mount trigger off the animal cannot be mounted twice, and avoidance is switched
        // off while it is ridden.
        m_mountTrigger.enabled = false;
        
        if (m_heightAdjustmentTrigger != null)
        {
            m_heightAdjustmentTrigger.avoidObstacles = false;
        }
        
        EventServer.AnimalDismountFinishEvent += HandleComplete;
        EventServer.DestroyPowerUpAnimalEvent += HandleDestroyPowerUpEvent;
        
        // Raised last, after this instance's handlers are attached; HandleGlobalAnimalMountEvent
        // ignores the event for itself.
        EventServer.AnimalHasBeenMounted(this);
    }
    
    private void HandleDestroyPowerUpEvent(AnimalSpirit animalSpirit)
    {
        animalAnimation.DismountFinish();
        m_visibility.RemoveWithExplodeEffect();
    }
    
    private void HandlePowerUpEvent(bool active)
    {
        // Only the end of the power-up matters: collisions stop and the animal slides to local Z
        // -5 behind the target. Buffalo and wolf types wait 1 s and move over 2 s; the flying type
        // waits 0.45 s and moves over 0.8 s.
        if (!active)
        {
            m_rigidbody.detectCollisions = false;
            
            switch (m_type)
            {
                case PowerUpType.INVINCIBLE:
                case PowerUpType.HIGH_JUMP:
                    DOTween.To(() => { return m_Transform.localPosition; } , (Vector3 x) => { m_Transform.localPosition = x; }, new Vector3(0f, 0f, -5f), 2.0f).SetDelay(1f);
                    break;
                case PowerUpType.SHOOT_UP_AND_FLY:
                    DOTween.To(() => { return m_Transform.localPosition; } , (Vector3 x) => { m_Transform.localPosition = x; }, new Vector3(0f, 0f, -5f), 0.8f).SetDelay(0.45f);
                    break;
            }
        }
    }

    private void HandleComplete(AnimalSpirit spirit)
    {
        animalAnimation.DismountFinish();
        m_visibility.RemoveObject(false);
        // Unparenting means the removed object no longer follows the target.
        m_Transform.parent = null;
    }
    
    protected override void OnFixedUpdate()
    {
        // While mounted the animal rides along with its parent, so the base physics step is
        // skipped.
        if (m_powerUpActive)
            return;
        
        base.OnFixedUpdate();
    }
    
    public override void Reset()
    {
        // Every handler is removed, even ones never added for this type; removing an absent
        // delegate from a C# event does nothing, and no handler survives pooled reuse.
        EventServer.BuffaloEvent -= HandlePowerUpEvent;
        EventServer.WolfEvent -= HandlePowerUpEvent;
        EventServer.EagleEvent -= HandlePowerUpEvent;
        EventServer.AnimalDismountFinishEvent -= HandleComplete;
        EventServer.DestroyPowerUpAnimalEvent -= HandleDestroyPowerUpEvent;
        EventServer.AnimalHasBeenMountedEvent -= HandleGlobalAnimalMountEvent;
        m_powerUpActive = false;
        base.Reset();
        
        if (m_heightAdjustmentTrigger != null && m_heightAdjustmentTrigger.avoidObstacles)
        {
            m_heightAdjustmentTrigger.AvoidObstacle -= HandleAvoidObject;
        }
    }

    /// <summary>
    /// Picks the side the rider boards from, checked in priority order. Already riding or flying
    /// gives None. Grounded gives Left or Right by lateral movement, otherwise Rear. Jumping or on
    /// a double ramp gives Left or Right, otherwise Bottom. Going down, falling or crouching gives
    /// Top; anything else gives None. For example, jumping with no lateral state yields Bottom.
    /// </summary>
    private EventServer.MountType GetMountType()
    {
        var stateMachine = GameLogic.GetInstance().stateMachine;
        
        if (stateMachine.HasState(typeof(StateRideBuffaloPW)) || stateMachine.HasState(typeof(StateFlyingPW)))
        {
            return EventServer.MountType.None;
        }
        else if (stateMachine.HasState(typeof(StateGrounded)))
        {
            if (stateMachine.HasState(typeof(StateMovingLeft)))
            {
                return EventServer.MountType.Left;
            }
            else if (stateMachine.HasState(typeof(StateMovingRight)))
            {
                return EventServer.MountType.Right;
            }
            else
            {
                return EventServer.MountType.Rear;
            }
        }
        else if (stateMachine.HasState(typeof(StateJumping)) || stateMachine.HasState(typeof(StateOnDoubleRamp)))
        {
            if (stateMachine.HasState(typeof(StateMovingLeft)))
            {
                return EventServer.MountType.Left;
            }
            else if (stateMachine.HasState(typeof(StateMovingRight)))
            {
                return EventServer.MountType.Right;
            }
            else
            {
                return EventServer.MountType.Bottom;
            }
        }
        else if (stateMachine.HasState(typeof(StateGoingDown)) || stateMachine.HasState(typeof(StateFalling)) || stateMachine.HasState(typeof(StateCrouching)))
        {
            return EventServer.MountType.Top;
        }
        else
        {
            return EventServer.MountType.None;
        }
    }
}
