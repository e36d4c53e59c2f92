/*
 * Remembers whether anything sync-worthy happened while the component was enabled, namely a store
 * good balance change, a completed mission or a claimed reward. When the component is disabled, it
 * requests an immediate server sync only in that case.
 */
using UnityEngine;
using Soomla.Store;
using SIG;

public class GameSyncObserver : MonoBehaviour
{
    /// <summary>
    /// Dirty flag, set by any of the three events and read only in OnDisable.
    /// </summary>
    bool m_mustSync;

    void OnEnable()
    {
        StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
        EventServer.MissionCompletedEvent += MustSync;
        EventServer.RewardClaimedEvent += MustSync;
        // Cleared on every enable, so only changes made during the current enabled period count.
        m_mustSync = false;
    }

    void OnDisable()
    {
        StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
        EventServer.MissionCompletedEvent -= MustSync;
        EventServer.RewardClaimedEvent -= MustSync;
        // When nothing changed, no server call is made.
        if(m_mustSync)
        {
            SIGManager.syncModule.SyncToServerNow();
        }
    }

    /// <summary>
    /// The good and amounts are ignored; any balance change marks the data as needing a sync.
    /// </summary>
    public void OnGoodBalanceChanged(Soomla.Store.VirtualGood good, int balance, int amountAdded)
    {
        MustSync();
    }

    void MustSync()
    {
        m_mustSync = true;
    }
}
