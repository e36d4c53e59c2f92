/*
 * Collectible item that applies its type's effect when hit, stops its animator and removes itself
 * through the visibility helper. Each OnEnable turns the animator back on, so a reused object
 * animates again.
 */
using UnityEngine;

public class ItemBehaviour : HitableObject
{
    public static int ITEM_COOLDOWN;
    public ItemType itemType;
    private Animator m_animator;
    
    protected override void OnAwake()
    {
        base.OnAwake();
        m_animator = GetComponent<Animator>();
    }
    
    public override void OnHitEnter(PlayerInfo player)
    {
        switch (itemType)
        {
            case ItemType.MYSTERYBOX:
                // A mystery box sets the shared static cooldown to 4, grants one mystery box
                // product and raises the collected event. A reincarnate token does nothing here.
                ITEM_COOLDOWN = 4;
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX), 1);
                EventServer.MysteryBoxCollected();
                break;
            case ItemType.REINCARNATETOKEN:
                break;
        }
        
        if (m_animator != null)
        {
            // The animator is stopped before removal, and again in Reset before the base reset
            // runs.
            m_animator.enabled = false;
        }
        
        m_visibility.RemoveObject(false);
    }
    
    public override void Reset()
    {
        if (m_animator != null)
        {
            m_animator.enabled = false;
        }
        
        base.Reset();
    }
    
    private void OnEnable()
    {
        if (m_animator != null)
        {
            m_animator.enabled = true;
        }
    }
}
