/*
 * Base for the mission step panels: each step fills its description text in Init, and the shared
 * helper queues a confirmation that opens the store's currencies category only if the player
 * confirms.
 */
using UnityEngine;

public abstract class MissionStep : MonoBehaviour {

    public UnityEngine.UI.Text m_description;

    public virtual void Init(PrimaryMission mission) { }

    protected void OpenUpgradesConfirmation()
    {
        ModalQueue modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
        ModalView modal = ConfirmationWindow.CreateConfirmationWindow(GoToUpgrades, false, null, null, false, null, 3, "Not enough, would you like to buy more?");

        modalQueue.EnqueueModal(modal);
    }

    void GoToUpgrades(bool confirmation)
    {
        if (confirmation)
        {
            newUIManager.GetInstance().OpenPanel<UpgradeScreen>().OpenCategory(UIStoreMenu.Categories.Currencies);
        }
    }
}
