/*
 * Restore-purchases button that blocks new restores while one is running. OnEnable clears a
 * restoring flag and subscribes to store events. The started event sets the flag, and the finished
 * event or any unexpected store error clears it. Update copies the flag every frame: it disables
 * the button and shows the lock screen while the flag is set. OnDisable removes the handlers.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class SettingsIAPRestoreButton : newButton
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(m_button != null)
        {
            m_button.interactable = !m_restoring;
        }

        if(m_lockScreen != null)
        {
            m_lockScreen.SetActive(m_restoring);
        }
	}

    public bool isRestoring 
    {
        get{ return m_restoring;}
    }

    void OnEnable() 
    {
        // Cleared on enable because a finish event raised while the handlers were detached could
        // not have cleared it.
        m_restoring = false;
        Soomla.Store.StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        Soomla.Store.StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;       
        Soomla.Store.StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
	}

	void OnDisable() {
        Soomla.Store.StoreEvents.OnRestoreTransactionsStarted -= onRestoreTransactionsStarted;
        Soomla.Store.StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
        Soomla.Store.StoreEvents.OnUnexpectedStoreError -= onUnexpectedStoreError;
    }

    public void onRestoreTransactionsStarted()
    {
        m_restoring = true;
    }

    public void onRestoreTransactionsFinished(bool success)
    {
        m_restoring = false;
    }

    /// <summary>
    /// Any store error ends the restoring state, so the button cannot stay locked after a failed
    /// restore.
    /// </summary>
    public void onUnexpectedStoreError( int errorCode ) {
        m_restoring = false;
    }

    public override void OnClick()
    {
        if(m_restoring)
        {
            return;
        }

        base.OnClick();

        // The flag is not set here; it changes only when the store raises the started event.
        SIGManager.purchaseModule.RestoreTransactions();
    }

	
    public Text m_facebookTextLogin;
    public Button m_button;

    public GameObject m_lockScreen;

    private bool m_restoring;
}
