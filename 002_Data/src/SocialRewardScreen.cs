/*
 * A menu panel that switches between a connect prompt and a rewarded-items view, keeping one of
 * the two objects active. Init hides the shared UI background before base setup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SocialRewardScreen : newMenuScript, IPanel
{
    public GameObject m_connect;
    public GameObject m_rewarded;

    private void Start()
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

    public void OnBackButton()
    {
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void DisplayConnectNotification()
    {
        m_connect.SetActive(true);
        m_rewarded.SetActive(false);
    }

    public void DisplayRewardedItems()
    {
        m_connect.SetActive(false);
        m_rewarded.SetActive(true);
    }

    /// <summary>
    /// The explicit interface member forwards to the inherited IsActive.
    /// </summary>
    bool IPanel.IsActive()
    {
        return IsActive();
    }
}
