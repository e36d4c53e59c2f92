/*
 * Forwards gameplay events to quest counters in SISocialManager, adding one per jump, grind start
 * or mystery box, and the collected amount per crystal pickup. Handlers are attached in Start and
 * detached in OnDestroy, so the component keeps counting while it is disabled.
 */
using UnityEngine;

public class GooglePlayEvents : MonoBehaviour {

    // Use this for initialization
    void Start () {
	    EventServer.JumpEvent += OnJumpEvent;
        EventServer.GrindEvent += OnGrindEvent;
        EventServer.CoinCollectedEvent += OnCollectCrystal;
        EventServer.MysteryBoxCollectedEvent += OnCollectMysterBox;
	}
	
	void OnJumpEvent()
    {
        SISocialManager.Instance.IncrementQuestEvent("YOUR_JUMP_EVENT_ID", 1);
    }

    /// <summary>
    /// Only the start of a grind (active is true) counts; the end of a grind is ignored.
    /// </summary>
    void OnGrindEvent(bool active)
    {
        if (active)
        {
            SISocialManager.Instance.IncrementQuestEvent("YOUR_GRIND_EVENT_ID", 1);
        }
    }

    /// <summary>
    /// Negative amounts are skipped. Zero still passes and increments the counter by 0.
    /// </summary>
    void OnCollectCrystal(int amount)
    {
        if (amount >= 0)
        {
            SISocialManager.Instance.IncrementQuestEvent("YOUR_CRYSTAL_EVENT_ID", amount);
        }
    }

    void OnCollectMysterBox()
    {
        SISocialManager.Instance.IncrementQuestEvent("YOUR_MYSTERY_BOX_EVENT_ID", 1);
    }

    /// <summary>
    /// Pairs with the subscriptions in Start.
    /// </summary>
    void OnDestroy()
    {
        EventServer.JumpEvent -= OnJumpEvent;
        EventServer.GrindEvent -= OnGrindEvent;
        EventServer.CoinCollectedEvent -= OnCollectCrystal;
        EventServer.MysteryBoxCollectedEvent -= OnCollectMysterBox;
    }
}
