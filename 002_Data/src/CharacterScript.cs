/*
 * Runs the physics side of the player character. It resizes the CharacterController collider on
 * request and forwards controller hits and trigger contacts to EventServer and HitableObject. Each
 * frame it reports the forward distance covered to the player info. It spawns the CharacterEffects
 * prefab as a child and routes pickup, magnet and multiplier events to that prefab's controller.
 * Contacts are ignored until a start, restart or continue event, and again after death or the end
 * of all states. Init supplies m_gameLogic, which distance tracking needs and trigger handling
 * dereferences.
 */
using UnityEngine;

public class CharacterScript : PSBehaviour {

    public enum ColliderAnchor
    {
        TOP,
        BOTTOM
    }

    public Transform characterParent = null;
    public Transform topFocusPoint = null;
    public Transform highTopFocusPoint = null;
    public Transform midFocusPoint = null;
    public Transform forwardFocusPoint = null;
    public Transform bottomFocusPoint = null;
    public Transform m_effectsPositionForEagle = null;

    private GameLogic m_gameLogic = null;
    /// <summary>
    /// The z position from the previous tracked frame, used to work out the per-frame forward
    /// delta.
    /// </summary>
    private float m_lastPosition;
    private CharacterEffectsController m_cfxController;
    private CharacterController m_characterController;
    /// <summary>
    /// Gates collision and trigger forwarding. HandleStart opens it and HandleDeathEvent closes it.
    /// </summary>
    private bool m_enableCollisions = false;

    private Transform m_transform;

    /// <summary>
    /// Fetched lazily in Update, because it may not exist yet when this component wakes.
    /// </summary>
    private StateMachine m_stateMachine;

    public void Init()
    {
        m_gameLogic = GameLogic.GetInstance();
        // Seeds the tracker with the current z, so the first delta is measured from here and not
        // from the world origin.
        m_lastPosition = transform.position.z;
        EventServer.InitializeMovementState();
    }

    void Awake()
    {
        m_transform = transform;

        // Every subscription here is removed in OnDestroy. Otherwise the static events would keep
        // calling into a destroyed object.
        EventServer.MysteryBoxCollectedEvent += MysteryBox;
        EventServer.ShieldCollectedEvent += ShieldCollect;
        EventServer.CoinCollectedEvent += HandleCoinCollectedEvent;
        EventServer.DeathEvent += HandleDeathEvent;
        EventServer.OnEndAllStates += HandleDeathEvent;
        EventServer.StartGameEvent += HandleStart;
        EventServer.RestartGameEvent += HandleStart;
        EventServer.ContinueEvent += HandleStart;
        EventServer.ReduceCapsuleCollider += ReduceCollider;
        EventServer.IncreaseCapsuleCollider += IncreaseCollider;
        EventServer.CoinMagnetEvent += CoinMagnet;
        EventServer.CoinMultiplierEvent += CoinMultiplier;
        
        m_characterController = GetComponent<CharacterController>();

        /// Effects
        GameObject effects = Instantiate(Resources.Load("Prefabs/CharacterEffects")) as GameObject;
        Transform fxTransform = effects.transform;
        fxTransform.parent = m_transform;
        fxTransform.localPosition = Vector3.zero;
        
        m_cfxController = effects.GetComponent<CharacterEffectsController>();
    }

    private void ReduceCollider(ColliderAnchor anchorPoint)
    {
        // With BOTTOM the 0.8 tall collider spans local y 0 to 0.8 (centre 0.4). With TOP it spans
        // 0.5 to 1.3 (centre 0.9).
        float anchorPos = anchorPoint == ColliderAnchor.BOTTOM ? 0.4f : 0.9f;
        m_characterController.height = 0.8f;
        m_characterController.center = new Vector3(0, anchorPos, 0);
    }

    private void IncreaseCollider()
    {
        // Restores the full size: height 1.8 centred at 0.9 spans local y 0 to 1.8.
        m_characterController.height = 1.8f;
        m_characterController.center = new Vector3(0, 0.9f, 0);
    }

    void OnControllerColliderHit(ControllerColliderHit collision)
    {
        if (!m_enableCollisions)
            return;

        // Only the hit normal and point are passed on; EventServer decides what the hit means.
        EventServer.Collision(collision.normal, collision.point);
    }

    private void HandleDeathEvent()
    {
        // Stops any coin bursts and closes the gate, so a dead character no longer reports
        // contacts.
        m_cfxController.StopEffects(CharacterEffects.COIN_COLLECTION);
        m_enableCollisions = false;
    }

    private void HandleStart()
    {
        m_enableCollisions = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!m_enableCollisions)
            return;

        // The HitableObject is notified first. EventServer.Trigger then runs for every collider,
        // whether or not it has one.
        HitableObject hitObject = other.GetComponent<HitableObject>();

        if (hitObject != null)
        {
            hitObject.OnHitEnter(m_gameLogic.playerInfo);
        }

        EventServer.Trigger(other);
    }

    void OnTriggerExit(Collider other)
    {
        if (!m_enableCollisions)
            return;

        HitableObject hitObject = other.GetComponent<HitableObject>();
        // Uses Unity's implicit bool conversion on the component, which is false when there is
        // none.
        if(hitObject)
        {
            hitObject.OnHitExit(m_gameLogic.playerInfo);
        }
    }

    private void HandleCoinCollectedEvent(int i)
    {
        m_cfxController.PlayEffects(CharacterEffects.COIN_COLLECTION);
    }

    private void MysteryBox()
    {
        m_cfxController.PlayEffects(CharacterEffects.MYSTERY_BOX_COLLECT);
    }

    private void ShieldCollect()
    {
        m_cfxController.PlayEffects(CharacterEffects.SHIELD_COLLECT);
    }

    private void CoinMagnet(bool active)
    {
        if (active)
        {
            m_cfxController.PlayEffects(CharacterEffects.COIN_MAGNET);
        }
        else
        {
            m_cfxController.StopEffects(CharacterEffects.COIN_MAGNET);
        }
    }

    private void CoinMultiplier(bool active)
    {
        if (active)
        {
            m_cfxController.PlayEffects(CharacterEffects.COIN_MULTIPLIER);
        }
        else
        {
            m_cfxController.StopEffects(CharacterEffects.COIN_MULTIPLIER);
        }
    }

    void Update()
    {
        if(m_gameLogic != null && !m_gameLogic.isPlayerDead())
        {
            float currentPosition = m_transform.position.z;
            // Positive when moving forward. For example, z going from 10.0 to 10.3 reports 0.3,
            // and a frame without movement reports 0.
            float crossedDistance = currentPosition - m_lastPosition;
            m_gameLogic.playerInfo.SetCrossedDistance(crossedDistance);
            m_lastPosition = currentPosition;
        }

        // Effect repositioning starts on the frame after the state machine is found.
        if (m_stateMachine == null)
        {
            m_stateMachine = GameLogic.GetInstance().stateMachine;
        }
        else
        {
            // Set every frame: while StateFlyingPW is active the effects sit at the eagle offset,
            // otherwise at the character origin.
            if (m_stateMachine.HasState(typeof(StateFlyingPW)))
            {
                m_cfxController.transform.localPosition = m_effectsPositionForEagle.localPosition;
            }
            else
            {
                m_cfxController.transform.localPosition = Vector3.zero;
            }
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        // Mirrors the Awake subscriptions one for one.
        EventServer.MysteryBoxCollectedEvent -= MysteryBox;
        EventServer.ShieldCollectedEvent -= ShieldCollect;
        EventServer.CoinCollectedEvent -= HandleCoinCollectedEvent;
        EventServer.DeathEvent -= HandleDeathEvent;
        EventServer.OnEndAllStates -= HandleDeathEvent;
        EventServer.StartGameEvent -= HandleStart;
        EventServer.ContinueEvent -= HandleStart;
        EventServer.RestartGameEvent -= HandleStart;
        EventServer.ReduceCapsuleCollider -= ReduceCollider;
        EventServer.IncreaseCapsuleCollider -= IncreaseCollider;
        EventServer.CoinMagnetEvent -= CoinMagnet;
        EventServer.CoinMultiplierEvent -= CoinMultiplier;
    }
}
