/*
 * Modal error message with a single acknowledge button. The factory fetches the shared menu
 * instance, sets its text and callback, and returns its ModalView for queuing. Init nearly freezes
 * time. Acknowledging, by button or back, runs the callback and then restores time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ErrorWindow : newMenuScript, IPanel
{
	public	Text	m_text;
    private System.Action m_callback;

	public static ModalView CreateErrorWindow(Action callback,
		string text = "")
	{
        ErrorWindow window = newUIManager.GetInstance().GetIngameUI().GetMenu<ErrorWindow>();

        window.SetCallback(callback);
		window.SetText(text);
        return window.GetComponent<ModalView>();
    }


    /**
	 * Initializing this panel and pausing the game time
	 */
    public override void Init()
    {
        base.Init();
       Time.timeScale = 0.00001f;
    }

	/**
	 * Close panel purpose
	 */
    public override void Finish()
    {
        Time.timeScale = 1;
        base.Finish();
    }

    public void SetCallback(System.Action callback)
    {
        m_callback = callback;
    }
    
    public void SetText(string text)
    {
        m_text.text = text;
    }

	/**
	 *	Called by yes button in the window
	 */
	public void OnUserAcknowledgement()
	{
        // The callback runs before Finish, so time is still nearly frozen while it executes.
        if (m_callback != null)
		{
            m_callback();
		}

        Finish();
        AudioManager.Instance.PlayButtonDefault();
    }
    
    /// <summary>
    /// Back acts the same as acknowledging.
    /// </summary>
    public void OnBackButton()
    {
        OnUserAcknowledgement();
    }
	
	void Initialize()
	{
	}
    
    bool IPanel.IsActive()
    {
        return this.IsActive();
    }
}
