/*
 * Switches the double segment trigger on at entry and off at exit. The isIn flag lets each entry
 * and exit fire at most once per pass, and drop-in or eagle drop-in events clear it so the next
 * entry fires again.
 */
using UnityEngine;

public class HitableDoubleSegmentTrigger : HitableObject
{
    private bool isIn = false;

    protected override void OnStart()
    {
        base.OnStart();
        EventServer.DropInEvent += HandleDropInEvent;
        EventServer.EagleDropInEvent += HandleDropInEvent;
    }

    /// <summary>
    /// Unsubscribes from the static events joined in OnStart, so they stop calling this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        EventServer.DropInEvent -= HandleDropInEvent;
        EventServer.EagleDropInEvent -= HandleDropInEvent;
    }

    void HandleDropInEvent(bool activate)
    {
        isIn = false;
    }

    public override void OnHitEnter(PlayerInfo player)
    {
        if (!isIn)
        {
            isIn = true;
            // The flag flips even for a dead player, so another entry needs an exit first.
            if (!player.isDead)
            {
                EventServer.StartDoubleSegmentTrigger(true);
            }
        }

    }

    public override void OnHitExit(PlayerInfo player)
    {
        if (isIn)
        {
            isIn = false;
            if (!player.isDead)
            {
                EventServer.StartDoubleSegmentTrigger(false);
            }
        }

    }
}
