/*
 * Pickup that starts being pulled toward the player once the player hits it or an object on the
 * coin magnet layer touches it. The pull runs during physics steps and ends with a coin award,
 * including the current multipliers, when the pickup is close enough. ModifyState is the one entry
 * point for both triggers: it records the player and flags the pickup collected, and FixedUpdate
 * acts only on that flag. Reset and OnEnable undo that state so the same object can be shown and
 * collected again.
 */
using System;
using UnityEngine;

public class CurrencyBehaviour : HitableObject
{
    public bool m_collected;

    public PlayerInfo m_player;
    public Transform m_playerCollectionPoint;
    public float m_timeElapsed;
    public float m_arrivalTime;
    public float m_normalizedTime;
    public float m_destroyDistance;

    public Quaternion m_rotation;

    private Transform m_transform;

    public CurrenciesType m_type;

    public GameObject m_currencyMesh;
    protected BoxCollider m_boxCollider;
    private bool m_isAddedToScore;

    private Transform m_Transform
    {
        get
        {
            if (m_transform == null)
            {
                m_transform = transform;
            }
            return m_transform;
        }
    }

    private StateMachine m_stateMachine
    {
        get { return GameLogic.GetInstance().stateMachine; }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        m_coinMagnetLayer = LayerMask.NameToLayer("CoinMagnet");

        // These values replace any serialized ones: the pull is timed over 0.15 s, and the pickup
        // counts as arrived within 0.75 units of the collection point.
        m_arrivalTime = 0.15f;
        m_destroyDistance = 0.75f;
        m_boxCollider = GetComponent<BoxCollider>();
    }

    void FixedUpdate()
    {
        if (m_collected && (m_player != null))
        {
            Vector3 playerTransformPos = m_playerCollectionPoint.position;
            Vector3 currencyTransformPos = m_rigidbody.position;

            // Once the normalized time passes 1 the pickup is no longer moved, so only the
            // distance check below still runs.
            if (m_normalizedTime <= 1.0f)
            {
                m_timeElapsed += Time.deltaTime;
                m_normalizedTime = m_timeElapsed / m_arrivalTime;

                // The factor is t squared and is applied from the pickup's current position each
                // step, so it closes the gap slowly at first and then fast. At 0.075 s, t is 0.5
                // and the pickup covers a quarter of the remaining gap in that step.
                float lerpValue = Mathf.Pow(m_normalizedTime, 2);
                currencyTransformPos = Vector3.Lerp(currencyTransformPos, playerTransformPos, lerpValue);

                m_rigidbody.position = currencyTransformPos;
            }

            float distanceToPlayer = (playerTransformPos - currencyTransformPos).magnitude;

            if (distanceToPlayer < m_destroyDistance)
            {
                // The guard stops a pickup from being counted twice while it stays inside the
                // destroy distance on later steps.
                if (!m_isAddedToScore)
                {
                    m_isAddedToScore = true;

                    // Example: a multiplier state that returns 3, with the permanent double-coins
                    // item active, gives 6.
                    var multiplier = 1;
                    var multiplierState = m_stateMachine.GetState<StateCoinMultiplier>();
                    if (multiplierState != null)
                        multiplier = multiplierState.GetMultipliedCoins(multiplier);

                    if (GameLogic.GetInstance().ItemManager.IsDoubleCoinsForeverActive())
                        multiplier = multiplier*2;

                    EventServer.CoinCollected(multiplier);

                    // Only the first of the buffalo, flying and wolf states found on the state
                    // machine receives the mission event.
                    var registrano = false;
                    //REGISTER MULTIPLY COIN COLLECTED MISSION
                    registrano = RegisterIntEvent(typeof(StateRideBuffaloPW), EventServer.BuffaloCurrency, multiplier);
                    if (!registrano)
                    {
                        registrano = RegisterIntEvent(typeof(StateFlyingPW), EventServer.EagleCurrency, multiplier);
                        if (!registrano)
                        {
                            registrano = RegisterIntEvent(typeof(StateRideWolfPW), EventServer.WolfCurrency, multiplier);
                        }
                    }
                }

                m_visibility.RemoveObject();
                EventServer.DistanceWithoutCoins(false, 0.0f);
                m_currencyMesh.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Invokes the event with the coin count only when the state machine holds the given state, and
    /// returns whether it did.
    /// </summary>
    private bool RegisterIntEvent(Type state, Action<int> action, int coins)
    {
        var result = m_stateMachine.HasState(state);
        if (result)
            action.Invoke(coins);

        return result;
    }


    public override void Reset()
    {
        m_timeElapsed = 0.0f;
        m_normalizedTime = 0.0f;
        m_collected = false;
        m_player = null;
        m_playerCollectionPoint = null;
        m_isAddedToScore = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Magnet contacts are ignored unless they come from the magnet layer, the player is alive
        // and the pickup is not already being pulled.
        if (other.gameObject.layer != m_coinMagnetLayer)
            return;

        if (!GameLogic.GetInstance().playerInfo.isDead && !m_collected)
        {
            ModifyState(GameLogic.GetInstance().playerInfo);
        }
    }

    public override void OnHitEnter(PlayerInfo player)
    {
        if (!player.isDead && !m_collected)
        {
            ModifyState(player);
        }

        base.OnHitEnter(player);
    }

    private void ModifyState(PlayerInfo player)
    {
        m_player = player;
        m_collected = true;
        // With the collider off, no further hits or magnet triggers reach this pickup while it
        // flies to the player.
        m_boxCollider.enabled = false;

        m_playerCollectionPoint = m_player.collectionPoint;
    }

    /// <summary>
    /// Restores the collider and mesh that ModifyState and arrival switched off.
    /// </summary>
    private void OnEnable()
    {
        m_startPositionSet = true;

        m_boxCollider.enabled = true;
        m_currencyMesh.SetActive(true);
    }

    #region coin_magnet
    private int m_coinMagnetLayer;
    #endregion
}
