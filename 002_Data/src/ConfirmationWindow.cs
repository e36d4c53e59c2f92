/*
 * Shows a modal yes/no dialog that pauses gameplay while it is open. The static factory fetches
 * the shared menu instance, fills in its title, optional item block and optional cost block, and
 * returns its ModalView so the caller can queue it. Init nearly freezes time and preselects No. A
 * Yes, No or back press restores time first, then reports the choice through the stored callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using Soomla.Store;

public class ConfirmationWindow : newMenuScript, IPanel
{
    System.Action<bool> m_callback;
    public Text m_title;
    public GameObject m_item;
    public Text m_itemText;
    public Image m_itemIcon;
    public GameObject m_cost;

	/// <summary>
	/// Reuses the one menu instance owned by the in-game UI, so each call overwrites the callback
	/// and content set by any earlier call.
	/// </summary>
	public static ModalView CreateConfirmationWindow(Action<bool> callback,
 		bool useItem = false, string itemText = null, Sprite itemIcon = null, 
		bool useCost = false, string costText = null, int costIconIndex = 3,
        string title = "")
	{
        ConfirmationWindow window = newUIManager.GetInstance().GetIngameUI().GetMenu<ConfirmationWindow>();

        window.SetCallback(callback);
        window.SetTitle(title);
        window.SetItem(useItem, itemText, itemIcon);
        window.SetCost(useCost, costText, costIconIndex);
        return window.GetComponent<ModalView>();
    }

	/// <summary>
	/// Left-empty override so a swipe does nothing on this dialog.
	/// </summary>
	public override void OnSwipeLeft ()
	{
	}

    public override void Init()
    {
        base.Init();
        // A tiny positive scale rather than zero nearly freezes gameplay while the dialog is up;
        // Finish puts it back to 1.
        Time.timeScale = 0.00001f;

        this.LinkHorizontalSelect("YesButton", "NoButton");
        // No is the default selection, so a stray confirm press declines.
        this.SetSelectStartState("NoButton");
    }

    public override void Finish()
    {
        Time.timeScale = 1;
        base.Finish();
    }

    public void SetCallback(System.Action<bool> callback)
    {
        m_callback = callback;
    }

    public void SetTitle(string title)
    {
        // A null or empty title leaves the previous title text in place.
        if (!string.IsNullOrEmpty(title))
        {
            m_title.text = title;
        }
    }

    public void SetItem(bool use, string text, Sprite icon)
    {
        // When unused, the block is hidden and its old text and icon are left as they were.
        m_item.SetActive(use);
        if (use)
        {
            m_itemText.text = text;
            m_itemIcon.sprite = icon;
        }
    }

    public void SetCost(bool use, string quantity, int index)
    {
        m_cost.SetActive(use);
        if (use)
        {
            // The cost block needs a TextsAndImagePanel component; index picks which currency icon
            // it shows.
            m_cost.GetComponent<TextsAndImagePanel>().UpgradeTextButton(quantity);
            m_cost.GetComponent<TextsAndImagePanel>().UpgradeImageButton(index);
        }
    }

    public void OnUserConfirmation(bool confirmation)
    {
        // Finish runs before the callback, so time is already back to 1 when the callback runs.
        Finish();
        if (m_callback != null)
        {
            m_callback(confirmation);
        }
        AudioManager.Instance.PlayButtonDefault();
    }

    /// <summary>
    /// Back counts as declining.
    /// </summary>
    public void OnBackButton()
    {
        OnUserConfirmation(false);
    }

    bool IPanel.IsActive()
    {
        return this.IsActive();
    }
}
