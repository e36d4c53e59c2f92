/*
 * Thanks a player who paid for the game, once GameSyncManager.GivePaidPlayerReward has given the
 * gift pack (the Origin skateboard, crystals and reincarnate tokens). It is a history panel opened
 * with newUIManager.OpenPanel; back closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaidPlayerRewardScreen : newMenuScript, IPanel
{
    public Text m_title;
    public Text m_message;

    public override void Init()
    {
        newUIManager.GetInstance().EnableBackground(false);
        base.Init();

        m_title.text = LocalizationManager.GetInstance().GetText("PaidPlayerRewardTitle");
        m_message.text = LocalizationManager.GetInstance().GetText("PaidPlayerRewardText");
    }

    public override void Finish()
    {
        base.Finish();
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
