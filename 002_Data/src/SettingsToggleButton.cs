/*
 * Toggle button bound to one settings entry. A click writes the toggle's current on state into the
 * game data manager under its settings type. UpgradeButton sets the toggle from the stored value
 * before the base refresh runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsToggleButton : newButton
{
    //Options Toggle button.
    public SettingsScreen.SettingsMenuType      m_toggleButton;
    public Toggle                               m_toggle;

    public override void OnClick()
    {
        //New Value
        m_GameDataManager.SetSettingsEnable(m_toggleButton, m_toggle.isOn);

        base.OnClick();
    }

    public override void UpgradeButton()
    {
        m_toggle.isOn = m_GameDataManager.IsSettingsEnable(m_toggleButton);
        base.UpgradeButton();
    }

    private GameDataManager m_gameDataManager;
    /// <summary>
    /// Looks up the manager on the GameLogic object the first time it is needed and caches it for
    /// later calls.
    /// </summary>
    private GameDataManager m_GameDataManager
    {
        get
        {
            if ( m_gameDataManager == null )
            {
                m_gameDataManager = GameLogic.GetInstance().GetComponent<GameDataManager>();
            }

            return m_gameDataManager;
        }
    }
}
