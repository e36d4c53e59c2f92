/*
 * The main menu's missions button, with a badge counting what can be acted on: completed secondary
 * missions to collect and a primary mission step to take (MissionsHandler.GetMissionNotificationCount).
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionsButton : newButton
{
    public MainScreen m_mainHub;
    public GameObject m_badge;
    public Text m_amountNotifications;

    public override void OnClick()
    {
        m_mainHub.OnStartMissionsScreen();
        base.OnClick();
    }

    public override void UpgradeButton()
    {
        int notifications = GameLogic.GetInstance().ThisMissionHandler.GetMissionNotificationCount();
        m_amountNotifications.text = notifications.ToString();
        m_badge.SetActive(notifications > 0);
        base.UpgradeButton();
    }
}
