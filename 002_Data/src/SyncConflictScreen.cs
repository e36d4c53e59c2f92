/*
 * Modal panel for resolving a save-sync conflict. Init slows game time to nearly zero and raises
 * the panel above its siblings, which Update repeats every frame; each button plays a click,
 * closes the panel, passes any choice to the sync module and sets time scale back to 1.
 */
using UnityEngine;

public class SyncConflictScreen : newMenuScript, IPanel
{
	void Update()
	{
		transform.SetAsLastSibling ();
	}

	public override void Init()
	{
		// Finish does not undo this; only the three button handlers restore the time scale to 1.
		Time.timeScale = 0.00001f;

		transform.SetAsLastSibling();
		newUIManager.GetInstance().EnableBackground(false);

		base.Init();
    }

    public override void Finish()
	{
		base.Finish ();
    }

    public void OnBackButton()
	{
		AudioManager.Instance.PlayButtonDefault();
		newUIManager.GetInstance().ClosePanel();
		Time.timeScale = 1f;
	}

    public void OnClickKeepServer()
    {
        AudioManager.Instance.PlayButtonDefault ();
        newUIManager.GetInstance ().ClosePanel ();
        SIGManager.syncModule.ResolveConflictKeepServerData ();
		Time.timeScale = 1f;
	}

    public void OnClickKeepDevice()
    {
        AudioManager.Instance.PlayButtonDefault ();
        newUIManager.GetInstance ().ClosePanel ();
        SIGManager.syncModule.ResolveConflictKeepDeviceData ();
		Time.timeScale = 1f;
	}

    bool IPanel.IsActive()
    {
        return IsActive();
    }
}
