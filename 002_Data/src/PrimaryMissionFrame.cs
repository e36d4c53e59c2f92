/*
 * Shows the primary (spirit) mission on the missions and summary screens: the spirit's name and the
 * one step the player is on, taken from the mission's active requirement: buy the offering
 * (BuyStep), wait for it to grow or pay to skip (TimeStep), then find the spirit (FindStep). The
 * step fills in its own texts and its button does the work. m_dropInButton is the find step's
 * drop-in button, which the summary screen hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrimaryMissionFrame : SummaryScreenInfoPanel
{
    public Text m_title;
    public MissionStep[] m_steps;
    public GameObject m_dropInButton;

    /// <summary>
    /// Once all requirements are done the active index equals their count, so the last step (find
    /// the spirit) is shown.
    /// </summary>
    public void UpgradeFrame(PrimaryMission mission)
    {
        int step = Mathf.Min(mission.GetActiveIndex(), m_steps.Length - 1);

        m_title.text = LocalizationManager.GetInstance().GetText(mission.animalSpirit.ToString() + "Spirit");

        for (int i = 0; i < m_steps.Length; i++)
        {
            m_steps[i].gameObject.SetActive(i == step);
        }
        m_steps[step].Init(mission);
    }
}
