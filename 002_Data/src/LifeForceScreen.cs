/*
 * Controls the life-force screen, which shows the current, maximum and per-hour life force, the
 * Facebook request actions and a store. Init sets the background, turns off the game world and
 * refreshes the labels. When Facebook is logged in, it also asks for pending requests, and the
 * request handler shows a badge with their count. The ask, send and honor buttons each open the
 * shared ShareEnergyScreen in a different FacebookMethod mode. Label updates also follow LifeForce
 * amount changes while the screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LifeForceScreen : newMenuScript, IPanel
{
    [SerializeField]
    private GameObject m_facebookOptions;

    [SerializeField]
    private GameObject m_honorPanel;

    [SerializeField]
    private Text m_honorRequestsText;

    [SerializeField]
    private Text m_amountLifeForce;

    [SerializeField]
    private Text m_maxLifeForce;
    [SerializeField]
    private Text m_perHourLifeForce;

    [SerializeField]
    private LifeForceStore m_store;

    private ShareEnergyScreen m_shareEnergyScreen;
    /// <summary>
    /// Finds the ShareEnergyScreen in the main UI on first use and caches it.
    /// </summary>
    private ShareEnergyScreen m_ShareEnergyScreen
    {
        get
        {
            if (m_shareEnergyScreen == null)
            {
                m_shareEnergyScreen = newUIManager.GetInstance().GetmainUI().GetMenu<ShareEnergyScreen>();
            }
            return m_shareEnergyScreen;
        }
    }

    public override void Init()
    {
        base.Init();
        Initialize();
        EventServer.UIBackgroundChange(UIBackgroundType.LIFE_FORCE);

        GameLogic.GetInstance().DisableGameWorld();
    }

    private void OnEnable()
    {
        LifeForce.OnLifeForceAmountChanged += UpdateLifeCurrency;
    }

    private void OnDisable()
    {
        LifeForce.OnLifeForceAmountChanged -= UpdateLifeCurrency;
    }

    /// <summary>
    /// Drops the request handler that Initialize added, so a closed screen no longer updates its
    /// badge.
    /// </summary>
    public override void Finish()
    {
        FacebookHelper.s_requestsReceived -= Handlee_lifeforceRequestReceived;
        base.Finish();
    }

    public void OnBackButton()
    {
        EventServer.UIBackgroundDisable(UIBackgroundType.LIFE_FORCE);
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void IncreaseLifeForce()
    { 
        GameDataManager dataMgr = GameLogic.GetInstance().GetComponent<GameDataManager>();
        // Passes 1 to the data manager, then refreshes the labels so the change shows at once.
        dataMgr.SetLifeCurrency(1);

        UpdateLifeCurrency();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void AskForLifeForceRequest()
    {
        m_ShareEnergyScreen.Init(FacebookHelper.FacebookMethod.AskFor);
    }

    public void SendLifeForceRequest()
    {
        m_ShareEnergyScreen.Init(FacebookHelper.FacebookMethod.Send);
    }

    public void HonorLifeForceRequest()
    {
        m_ShareEnergyScreen.Init(FacebookHelper.FacebookMethod.Honor);
    }

    /////////////////
    //Private
    private void Initialize()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            m_facebookOptions.SetActive(true);
            // Removing the handler before adding it keeps one subscription, even when Init runs
            // more than once.
            FacebookHelper.s_requestsReceived -= Handlee_lifeforceRequestReceived;
            FacebookHelper.s_requestsReceived += Handlee_lifeforceRequestReceived;
            FacebookHelper.GetRequests();
        }

        UpdateLifeCurrency();
        // The store starts closed every time the screen opens.
        m_store.OnClickHideStore();
    }

    private void Handlee_lifeforceRequestReceived(System.Object sender, BaseEventArgs e)
    {
        // The request list comes through the sender argument. Failed results, and senders that
        // aren't a List<Request>, are ignored.
        if (e.IsAllOk && sender != null)
        {
            List<Request> requests = sender as List<Request>;

            if (requests != null)
            {
                int requestsTotal = requests.Count;
                if (requestsTotal > 0)
                {                  
                    // Counts up to 99 are shown as numbers; 100 or more show "!" instead.
                    m_honorRequestsText.text = (requestsTotal < 100) ? requestsTotal.ToString() : "!";
                    m_honorPanel.SetActive(true); 
                }
                else
                {
                    m_honorRequestsText.text = "0";
                    m_honorPanel.SetActive(false); 
                }
            }
        }
    }

    private void Handlee_lifeforceAskForReceived(System.Object sender, BaseEventArgs e)
    {

    }

    private void Handlee_lifeforceSendReceived(System.Object sender, BaseEventArgs e)
    {

    }

    public void UpdateLifeCurrency()
    {
        m_amountLifeForce.text = GameLogic.GetInstance().GetComponent<GameDataManager>().GetLifeCurrency().ToString();
        m_maxLifeForce.text = GameLogic.GetInstance().GetComponent<GameDataManager>().GetLifeCapacity().ToString();
        // Converts the refill interval in minutes into units per hour; for example, 12 minutes
        // gives 60/12 = "5".
        m_perHourLifeForce.text = (60f/LifeForce.GetInstance().RefillMinutes).ToString();
    }

    #region Interface

    bool IPanel.IsActive()
    {
        return IsActive();
    }

    #endregion
}
