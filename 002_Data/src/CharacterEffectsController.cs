/*
 * Plays and stops the character's pickup effects. A ring of coin-burst animators is replayed
 * round-robin, one burst per coin, and the magnet, multiplier and collection particle systems are
 * switched on and off by PlayEffects and StopEffects. Awake builds the burst ring from the
 * serialized objects and deactivates every effect, so nothing shows until it is played. Callers
 * pass a CharacterEffects value, and a case with an empty body accepts the call and does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterEffectsController : MonoBehaviour {

    [SerializeField]
    private GameObject[] m_coinBursts;
    [SerializeField]
    private ParticleSystem m_magnetEffect;
    [SerializeField]
    private ParticleSystem m_multiplierEffect;
    [SerializeField]
    private ParticleSystem m_objectCollectionEffect;

    /// <summary>
    /// Pairs each burst GameObject with its Animator in the order of m_coinBursts, so a coin pickup
    /// needs no GetComponent call.
    /// </summary>
    private List <CoinBurst> m_coinBurstQueue;
    /// <summary>
    /// Slot to replay next, kept in the range 0 to Count-1.
    /// </summary>
    private int m_coinBurstIndex;

    void Awake()
    {
        m_coinBurstQueue = new List<CoinBurst>();

        foreach (GameObject coinBurst in m_coinBursts)
        {
            // The Animator is looked up once here rather than on every coin.
            CoinBurst burst = new CoinBurst(coinBurst, coinBurst.GetComponent<Animator>());
            m_coinBurstQueue.Add(burst);
        }

        // Must run after the ring is filled, because DisableCoinEffect walks m_coinBurstQueue.
        DisableCoinEffect();
        m_magnetEffect.gameObject.SetActive(false);
        m_multiplierEffect.gameObject.SetActive(false);
        m_objectCollectionEffect.gameObject.SetActive(false);
    }

    public void PlayEffects(CharacterEffects effectsType)
    {
        switch (effectsType)
        {
            case CharacterEffects.COIN_COLLECTION :
                PlayCoinEffect();
            break;
            case CharacterEffects.MYSTERY_BOX_COLLECT :
            break;
            case CharacterEffects.SHIELD_COLLECT :
            break;
            case CharacterEffects.COIN_MAGNET :
                // The GameObjects are activated before Play, since particle systems on inactive
                // objects do not emit.
                m_objectCollectionEffect.gameObject.SetActive(true);
                m_magnetEffect.gameObject.SetActive(true);
                m_objectCollectionEffect.Play();
                m_magnetEffect.Play();
            break;
            case CharacterEffects.COIN_MULTIPLIER :
            break;
        }
    }

    public void StopEffects(CharacterEffects effectsType)
    {
        switch (effectsType)
        {
            case CharacterEffects.COIN_COLLECTION:
                DisableCoinEffect();
                break;
            case CharacterEffects.MYSTERY_BOX_COLLECT :
                m_objectCollectionEffect.gameObject.SetActive(false);
                m_objectCollectionEffect.Stop();
            break;
            case CharacterEffects.SHIELD_COLLECT :
                m_objectCollectionEffect.gameObject.SetActive(false);
                m_objectCollectionEffect.Stop();
            break;
            case CharacterEffects.COIN_MAGNET :
                m_objectCollectionEffect.Stop();
                m_magnetEffect.Stop();
                m_objectCollectionEffect.gameObject.SetActive(false);
                m_magnetEffect.gameObject.SetActive(false);
            break;
            case CharacterEffects.COIN_MULTIPLIER :
                m_multiplierEffect.Stop();
                m_multiplierEffect.gameObject.SetActive(false);
            break;
        }
    }

    private void PlayCoinEffect()
    {
        // Needs at least one entry in m_coinBursts to index into.
        CoinBurst coinBurst = m_coinBurstQueue[m_coinBurstIndex];

        if (!coinBurst.cachedGameObject.activeInHierarchy)
        {
            coinBurst.cachedGameObject.SetActive(true);
        }

        // A normalized time of 0 restarts "Burst" from its first frame even while it is still
        // playing. Once the ring wraps, a burst that is still running is reused.
        coinBurst.cachedAnimator.Play("Burst", 0, 0f);

        m_coinBurstIndex++;
        // Wraps round-robin: with 3 bursts the index runs 0, 1, 2, then 3 resets to 0.
        m_coinBurstIndex = m_coinBurstIndex == m_coinBurstQueue.Count ? 0 : m_coinBurstIndex;
    }

    private void DisableCoinEffect()
    {
        foreach (CoinBurst coinBurst in m_coinBurstQueue)
        {
            // Hides any burst that is mid-animation. The next PlayCoinEffect reactivates the slot
            // it uses.
            coinBurst.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Holds a burst object and its cached Animator together.
    /// </summary>
    private class CoinBurst
    {
        public GameObject cachedGameObject;
        public Animator cachedAnimator;

        public CoinBurst(GameObject cahchedGO, Animator cachedAnim)
        {
            cachedGameObject = cahchedGO;
            cachedAnimator = cachedAnim;
        }
    }
}
