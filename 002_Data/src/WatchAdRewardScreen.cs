/*
 * Panel that shows the icon for a rewarded-video prize. DisplayReward activates only the entry
 * whose index equals the reward's enum value and skips null slots, and the back button closes the
 * panel.
 */
using UnityEngine;

public class WatchAdRewardScreen : newMenuScript, IPanel {

    public GameObject[] m_rewards;

	// Use this for initialization
	void Start ()
    {
		
	}

    public override void Init()
    {
        newUIManager.GetInstance().EnableBackground(false);
        base.Init();
    }

    public override void Finish()
    {
        base.Finish();
    }

    public void DisplayReward(AdsManager.VideoRewards reward)
    {
        for (int i = 0; i < m_rewards.Length; i++)
        {
            if (m_rewards[i] != null)
            {
                m_rewards[i].SetActive(i == (int)reward);
            }
        }
    }

    public void OnBackButton()
    {
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    bool IPanel.IsActive()
    {
        return IsActive();
    }
}
