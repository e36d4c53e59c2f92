/*
 * Puts an overlay in front of the screen while a store purchase is in progress. The overlay reacts
 * to Soomla StoreEvents, which it subscribes to only while enabled. When a purchase starts, it
 * brings itself to the front, shows its background and hides the dismiss button. Every outcome
 * (completed, cancelled, deferred or store error) goes through FinishedTransaction. That method
 * records the result and either shows a localized message with a dismiss button or closes at once.
 * Closing hides the background and reports success and item id through EventServer.ItemPurchased.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class IAPScreenLock : newMenuScript
{
    public GameObject background;
    public GameObject dismissButton;
    public Text message;

    /// <summary>
    /// Item id of the last finished transaction, passed on when the overlay closes; it is null
    /// after a store error.
    /// </summary>
    private string m_itemId;
    private bool m_success;

    /// <summary>
    /// Static, so it is shared by all instances. When true, the result waits for the player to
    /// dismiss it; when false, the overlay closes as soon as the transaction ends.
    /// </summary>
    private static bool m_interactive = true;

    public override void Init ()
    {
        base.Init ();
    }
    
    public override void Finish ()
    {	

    }

    private void OnEnable()
    {
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;

        // Clears any message left from an earlier purchase, and starts with the overlay hidden
        // until a purchase begins.
        message.text = string.Empty;

        background.SetActive(false);
    }
    
    private void OnDisable()
    {
        StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchase -= onMarketPurchase;
        StoreEvents.OnMarketPurchaseDeferred -= onMarketPurchaseDeferred;
        StoreEvents.OnUnexpectedStoreError -= onUnexpectedStoreError;
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        if(m_interactive)
        {
            message.text = LocalizationManager.GetInstance().GetText("StoreIAPStarted");
        }

        // Moving to the last sibling draws the overlay over the other UI under the same parent.
        transform.SetAsLastSibling();

        background.SetActive(true);
        // The dismiss button stays hidden until FinishedTransaction runs, so the overlay can't be
        // closed while the purchase is pending.
        dismissButton.SetActive(false);
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        FinishedTransaction(false, pvi.ID, "StoreIAPCanceled");
    }
    
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, System.Collections.Generic.Dictionary<string, string> extra)
    {
        FinishedTransaction(true, pvi.ID, "StoreIAPCompleted");
    }

    public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload)
    {
        // A deferred purchase is reported as not successful, with the denied message.
        FinishedTransaction(false, pvi.ID, "StoreIAPDenied");
    }

    public void onUnexpectedStoreError(int errorCode)
    {
        string msgKey = null;

        // Maps the store error code to a message key: 1 gives the timeout text, 2 gives the
        // verification text, and 3, 4 or any other code gives the generic purchase failure text.
        switch(errorCode)
        {
            case 1:
                msgKey = "StoreIAPTimeout";
                break;
            
            case 2:
                msgKey = "StoreIAPVerificationFail";
                break;
            
            case 3:
                msgKey = "StoreIAPPurchaseFail";
                break;
            
            case 4:
            default:
                msgKey = "StoreIAPPurchaseFail";
                break;
        }

        // No item id is known for a store error, so null is passed on.
        FinishedTransaction(false, null, msgKey);
    }

    private void FinishedTransaction(bool success, string id, string msgKey)
    {
        // The result and id are stored here because Hide, which reports them, may run later from
        // OnClickDismiss.
        m_success = success;
        m_itemId = id;

        if(m_interactive)
        {
            // An empty key gives an empty message instead of a lookup.
            message.text = string.IsNullOrEmpty(msgKey) ? string.Empty : LocalizationManager.GetInstance().GetText(msgKey);
            dismissButton.SetActive(true);
        }
        else
        {
            Hide();
        }
    }

    private void Hide()
    {
        background.SetActive(false);
        // Reports the stored result to listeners. It runs both on dismiss and in the
        // non-interactive case.
        EventServer.ItemPurchased(m_success, m_itemId);
    }

    public void OnClickDismiss()
    {   
        AudioManager.Instance.PlayOne(AudioManager.Clip.UI_Button1);
        Hide();
    }
}
