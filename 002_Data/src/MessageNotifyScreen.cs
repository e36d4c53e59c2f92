/*
 * Builds and shows a modal message dialog with a title, a body and one or two buttons.
 * CreateMessage gets the menu from the in-game UI and configures it through setters that each
 * return the same instance, so calls can be chained. Show then pushes the ModalView onto the
 * ModalQueue that Awake took from the UI manager. Each button runs its caller's callback, then the
 * default button sound, then Finish. The close button runs an optional close callback before
 * finishing. SetPaused nearly stops game time, and Finish restores normal speed only when that
 * flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class MessageNotifyScreen : newMenuScript, IPanel
{
	[SerializeField] private Text 	m_title;
	[SerializeField] private Text 	m_message;
	[SerializeField] private Text 	m_buttonTitle1;
	[SerializeField] private Text 	m_buttonTitle2;
	[SerializeField] private Button m_close;
	[SerializeField] private Button m_button1;
	[SerializeField] private Button m_button2;

	private ModalQueue m_modalQueue;
	private ModalView  m_modalView;

	private System.Action m_closeBehaviour;

	private bool m_paused;

	public override void Init()
	{
		base.Init();
		LinkVerticalSelect("MessageWindowButton2", "MessageWindowButton1");

		SetSelectStartState("MessageWindowButton1");

		// When SelectEnabled is true the close button is hidden, so only the two linked buttons
		// can be reached.
		if(SelectEnabled && m_close != null)
			m_close.gameObject.SetActive(false);
	}

	/// <summary>
	/// A null button1 title becomes the localized "Ok" text, and a null button2 title hides the
	/// second button. The dialog is only configured here; Show must still be called to display it.
	/// </summary>
	public static MessageNotifyScreen CreateMessage(string title, string message, string button1 = null, Action button1Callback = null, string button2 = null, Action button2Callback = null)
	{
		var messageScreen = newUIManager.GetInstance().GetIngameUI().GetMenu<MessageNotifyScreen>();
		messageScreen.SetTitle(title);
		messageScreen.SetMessage(message);
		messageScreen.SetButton1(button1, button1Callback);
		messageScreen.SetButton2(button2, button2Callback);

		return messageScreen;
	}

	public MessageNotifyScreen SetTitle(string title)
	{
		if(title != null)
		{
			m_title.gameObject.SetActive(true);
			m_title.text = title;
		}
		else
			m_title.gameObject.SetActive(false);
		return this;
	}

	public MessageNotifyScreen SetMessage(string message)
	{
		if(message != null)
		{
			m_message.gameObject.SetActive(true);
			m_message.text = message;
		}
		else
			m_message.gameObject.SetActive(false);
		return this;
	}

	public MessageNotifyScreen SetButton1(string title, Action callback)
	{
		// Null or empty titles fall back to the uppercased localized "Ok" text, so button 1 always
		// has a label.
		if(!string.IsNullOrEmpty(title))
			m_buttonTitle1.text = title;
		else
			m_buttonTitle1.text = LocalizationManager.GetInstance().GetText("Ok").ToUpper();

		// The menu instance is reused, so listeners from the previous message are cleared first.
		// The caller's callback is added before Finish, so it runs while the dialog is still open
		// and any pause is still in effect.
		m_button1.onClick.RemoveAllListeners();

		if(callback != null)
			m_button1.onClick.AddListener(()=>
				{
					callback.Invoke();
				});

		m_button1.onClick.AddListener(AudioManager.Instance.PlayButtonDefault);
		m_button1.onClick.AddListener(Finish);

		return this;
	}

	public MessageNotifyScreen SetButton2(string title, Action callback)
	{
		// An empty title hides the button and returns before its listeners are touched.
		if(string.IsNullOrEmpty(title))
		{
			m_button2.gameObject.SetActive(false);
			return this;
		}

		m_button2.gameObject.SetActive(true);

		m_buttonTitle2.text = title;

		m_button2.onClick.RemoveAllListeners();

		if(callback != null)
			m_button2.onClick.AddListener(()=>
				{
					callback.Invoke();
				});

		m_button2.onClick.AddListener(AudioManager.Instance.PlayButtonDefault);
		m_button2.onClick.AddListener(Finish);

		return this;
	}

	public MessageNotifyScreen SetCloseButton(Action callback)
	{
		m_closeBehaviour = callback;
		return this;
	}

	public MessageNotifyScreen SetPaused()
	{
		m_paused = true;
		// Time is slowed to a tiny non-zero scale rather than 0, and the same value is passed to
		// EventServer.
		Time.timeScale = 0.00001f;
		EventServer.ChangeTime(0.00001f);
		return this;
	}
	
	public void Show()
	{
		m_modalQueue.PushModal(m_modalView);
	}

	public void OnBackButton()
	{
		// The close callback runs before Finish and is then cleared, so it does not fire for a
		// later message.
		if(m_closeBehaviour != null) m_closeBehaviour();

		Finish();
		m_closeBehaviour = null;
	}

	public override void Finish()
	{
		// Time is reset to 1.0 only when this dialog paused it; otherwise the time scale is left
		// alone.
		if(m_paused)
		{
			Time.timeScale = 1.0f;
			EventServer.ChangeTime(1.0f);
			m_paused = false;
		}

		base.Finish();
	}

	void Awake()
	{
		m_modalQueue = newUIManager.GetInstance().GetComponent<ModalQueue>();
		m_modalView = GetComponent<ModalView>();
		// Registered once here, because the setters clear listeners only on the two option
		// buttons.
		m_close.onClick.AddListener(OnBackButton);
	}

	bool IPanel.IsActive()
	{
		return IsActive();
	}
}
