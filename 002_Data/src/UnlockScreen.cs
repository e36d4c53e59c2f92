/*
 * Shows one unlock reward per modal, stepping through the last level's rewards with an index
 * shared by every UnlockScreen instance. Each Init hides all reward images and maps the current
 * reward's name to a RewardItem. It then shows the matching image and caption unless the reward is
 * unknown or a silent segment unlock. While rewards remain, it queues another UnlockScreen that
 * reads the next index, and after the last one the index returns to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UnlockScreen : newMenuScript
{
    public Text m_name;
    /// <summary>
    /// Static so the next queued screen carries on from where this one stopped.
    /// </summary>
    private static int rewardIndex = 0;
    public GameObject[] m_RewardImages;
    public string[] m_RewardNames;
    private ItemManager m_itemManager;

    private ModalQueue m_modalQueue;

    public override void Init()
    {
        base.Init();
        Initialize();
    }

    public override void Finish()
    {
        newUIManager.GetInstance().BackgroundUI(true);
    }

    public void OnClick()
    {
        Finish();
        GetComponent<ModalViewGUIPrefab>().Hide();
        AudioManager.Instance.PlayButtonDefault();
    }

    private void Initialize()
    {
        m_name.text = "?";

        foreach( GameObject m_RewardImage in m_RewardImages )
        {
            m_RewardImage.SetActive( false );
            m_RewardImage.transform.parent.gameObject.SetActive( false );
        }

        List<Reward> rewards = m_itemManager.GetRewardsForLastLevel();
        Reward reward = rewards[rewardIndex];
        bool silent = false;
        if (reward.GetType().Equals(typeof(UnlockedSegmentReward)))
        {
            silent = ((UnlockedSegmentReward)reward).silentUnlock;
        }
        RewardItem rewardItem = GetRewardItemByName(reward);

        // Only values above UNKNOWN are shown. The value then indexes m_RewardImages and
        // m_RewardNames, so both arrays follow the enum order.
        if (rewardItem > RewardItem.UNKNOWN && !silent)
        {
            if (rewardItem == RewardItem.UNLOCKED_BUFFALO)
                GameLogic.GetInstance().playerInfo.justUnlockedBuffalo = true;

            UnlockUIBackground.rewardIndex = (int)rewardItem;
            
            m_RewardImages[(int)rewardItem].SetActive(true);
            m_RewardImages[(int)rewardItem].transform.parent.gameObject.SetActive(true);
            m_name.text = m_RewardNames[(int)rewardItem];

            // Multipliers add the amount to the caption, such as a name followed by x3, and pass
            // it to the number display.
            if (rewardItem == RewardItem.UNLOCKED_MULTIPLIER)
            {
                int amount = reward.GetAmount();
                m_name.text = string.Format("{0} x{1}", m_RewardNames[(int)rewardItem], amount);
                m_RewardImages[(int)rewardItem].GetComponent<ScoreMultiplierNumber>().SetNumber(amount);
            }
        }
        
        rewardIndex++;
        if (rewardIndex < rewards.Count)
        {
            ModalView modalView = ModalViewGUIPrefab.LoadModalView<UnlockScreen>((int)ModalData.ModalScreens.UnlockScreen);
            m_modalQueue.EnqueueModal(modalView);
        }
        else
        {
            rewardIndex = 0;
        }

        if (!silent)
        {
            SetSelectStartState("Continue");
        }
        else
        {
            // Silent rewards close at once instead of waiting for Continue.
            Finish();
            GetComponent<ModalViewGUIPrefab>().Hide();
        }
        
    }

    void Awake ()
    {
        this.gameObject.SetActive ( false );
        // Managers are looked up here so that Initialize can use them when Init runs.
        m_itemManager = GameLogic.GetInstance().GetComponent<ItemManager>();
        m_modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
    }

    private RewardItem GetRewardItemByName( Reward reward )
    {
        // Matching is by exact enum name; a name that fits no value gives UNKNOWN.
        foreach( RewardItem rewardItem in System.Enum.GetValues(typeof(RewardItem)) )
        {
            if( reward.name == rewardItem.ToString() )
            {
                return rewardItem;
            }
        }

        return RewardItem.UNKNOWN;
    }
}
