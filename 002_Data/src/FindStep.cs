/*
 * Step three of a primary mission: it labels the drop-in button and, when pressed, starts a run on
 * the mission's spirit map, or restarts instead if the player is dead.
 */
using UnityEngine;

public class FindStep : MissionStep {

    public UnityEngine.UI.Text m_dropInButton;

    MapType m_map;

    public override void Init(PrimaryMission mission)
    {
        base.Init(mission);

        m_description.text = LocalizationManager.GetInstance().GetText("Step") + " 3: " + LocalizationManager.GetInstance().GetText("Find") + " " + LocalizationManager.GetInstance().GetText(mission.animalSpirit.ToString() + "Spirit") + "!";
        m_dropInButton.text = LocalizationManager.GetInstance().GetText("DropIn");

        m_map = mission.spiritMap;
    }

    public void OnPressButton()
    {
        // A dead player goes through Restart, so the stored map is used only when starting a fresh
        // game.
        if (GameLogic.GetInstance().playerInfo.isDead)
        {
            GameLogic.GetInstance().Restart();
        }
        else
        {
            GameLogic.GetInstance().StartGame(m_map);
        }

        AudioManager.Instance.PlayButtonDefault();
    }


}
