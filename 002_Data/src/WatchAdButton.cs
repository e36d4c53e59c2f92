/*
 * Rewarded-video button. UpgradeButton shows the button only when an ad is available at its
 * location and, for the home and summary screens, picks one of four rewards with equal odds and
 * shows its icon. Clicking plays the ad. On a successful video event the button hides, the chosen
 * reward is claimed and, except for mystery boxes, a reward panel opens. Both handlers are
 * attached only while the component is enabled.
 */
using Soomla.Store;
using UnityEngine;

public class WatchAdButton : newButton
{
    public AdsManager.AdLocation m_location;
    public newMenuScript m_menu;
    public GameObject m_button;
    public GameObject[] m_rewards;
    private AdsManager.VideoRewards m_rewardType;
    private Reward m_reward;
    private bool m_displayingAd;

    public bool displayingAd
    {
        get { return m_displayingAd; }
    }

    override public void UpgradeButton()
    {
        m_displayingAd = GameLogic.GetInstance().adsManager.IsAdAvailable(m_location);
        m_button.SetActive(m_displayingAd);

        // Other locations keep whatever reward was chosen earlier; on first use that is the enum's
        // zero value and no reward, so success claims nothing.
        switch (m_location)
        {
            case AdsManager.AdLocation.HomeScreen:
            case AdsManager.AdLocation.SummaryScreen:
                // Integer Random.Range excludes its upper bound, so rand runs from 1 to 100; 42
                // lands in the second band and gives 5 premium currency.
                int rand = Random.Range(1, 101);
                if (rand <= 25) // 25%
                {
                    m_rewardType = AdsManager.VideoRewards.MysteryBox;
                    m_reward = new ItemReward(ItemType.MYSTERYBOX, 1);
                }
                else if (rand <= 50) // 25%
                {
                    m_rewardType = AdsManager.VideoRewards.PremiumCurrency;
                    m_reward = new CoinReward(CurrenciesType.PREMIUM, 5);
                }
                else if (rand <= 75) // 25%
                {
                    m_rewardType = AdsManager.VideoRewards.WarriorCurrency;
                    m_reward = new CoinReward(CurrenciesType.ICOSA, 500);
                }
                else // 25%
                {
                    m_rewardType = AdsManager.VideoRewards.ReincarnationWheel;
                    m_reward = new ItemReward(ItemType.REINCARNATETOKEN, 1);
                }
                break;

        }

        for (int i = 0; i < m_rewards.Length; i++)
        {
            if (m_rewards[i] != null)
            {
                // The icon's array index must equal the reward's enum value; null slots are
                // skipped.
                m_rewards[i].SetActive(i == (int)m_rewardType);
            }
        }
        base.UpgradeButton();
    }

    public override void OnClick()
    {
        GameLogic.GetInstance().adsManager.DisplayAd(m_location, true);
        base.OnClick();
    }

    void OnEnable()
    {
        EventServer.RewardedVideoEvent += RewardedVideoFinished;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
    }

    void OnDisable()
    {
        EventServer.RewardedVideoEvent -= RewardedVideoFinished;
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
    }


    private void RewardedVideoFinished(bool success)
    {
        if (success)
        {
            m_button.SetActive(false);

            if (m_reward != null)
            {
                m_reward.Claim();

                // Mystery boxes skip this panel because their balance change opens the mystery box
                // modal instead.
                if (m_rewardType != AdsManager.VideoRewards.MysteryBox)
                {
                    WatchAdRewardScreen watchAdRewardScreen = newUIManager.GetInstance().OpenPanel<WatchAdRewardScreen>();
                    watchAdRewardScreen.DisplayReward(m_rewardType);
                }
            }
        }
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        if (good.ID == GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX) && balance > 0)
        {
            ModalView modal = ModalViewGUIPrefab.LoadModalView<MysteryBoxScreen>((int)ModalData.ModalScreens.MysteryBoxScreen);
            newUIManager.GetInstance().GetComponent<ModalQueue>().EnqueueModal(modal);
            modal.ExecuteOnHide(() =>
            {
                // Re-running the owning menu's Init once the box modal hides; nothing happens if
                // no menu is set.
                if (m_menu != null)
                    m_menu.Init();
            });
        }
    }
}
