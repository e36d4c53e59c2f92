/*
 * Drives a settings button that logs the player in to or out of a social account through
 * SIGManager.authModule. Update polls the login state each frame and picks the label key and
 * interactability from it and from m_connecting. The Soomla Profile login and logout events set
 * and clear that flag while the button is enabled. OnClick starts a login or logout; on login it
 * also listens for network up or down, so a down network resets the busy state and shows a
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsFacebookButton : newButton {

	public Text m_facebookTextLogin;
	public Button m_button;
	/// <summary>
	/// When true, a connected account cannot be disconnected: the label reads connected and the
	/// button is disabled.
	/// </summary>
	public bool m_connectOnly = false;

	private InternationalLabel m_buttonLabel;
	
	private bool m_connecting;
	public bool isConnecting { get { return m_connecting; } }
	
	private bool m_connected;
	public bool isConnected { get { return m_connected; } }
	
	void Start() 
	{
		m_buttonLabel = m_facebookTextLogin.GetComponent<InternationalLabel>();
	}

	void Update() 
	{
		// Queried every frame rather than tracked by events, so the label also follows logins
		// started elsewhere.
		m_connected = SIGManager.authModule.IsFacebookLogged();

		bool enable = !m_connecting;

		if(m_connecting)
		{
			m_buttonLabel.SetKey("FacebookConnecting");
		}
		else if(m_connected)
		{
			if(m_connectOnly)
			{
				m_buttonLabel.SetKey("FacebookConnected");
				enable = false;
			}
			else
			{
				m_buttonLabel.SetKey("FacebookDisconnect");
			}
		}
		else
		{
			m_buttonLabel.SetKey("FacebookConnect");
		}

		if(m_button != null)
		{
			m_button.interactable = enable;
		}
	}

	void OnEnable()
	{
		// Cleared on enable because events fired while disabled were not received, and a pending
		// flag could otherwise stay set.
		m_connecting = false;

		Soomla.Profile.ProfileEvents.OnLoginStarted += onLoginStarted;
		Soomla.Profile.ProfileEvents.OnLoginFinished += onLoginFinished;
		Soomla.Profile.ProfileEvents.OnLoginCancelled += onLoginCancelled;
		Soomla.Profile.ProfileEvents.OnLoginFailed += onLoginFailed;
		Soomla.Profile.ProfileEvents.OnLogoutStarted += onLogoutStarted;
		Soomla.Profile.ProfileEvents.OnLogoutFinished += onLogoutFinished;
		Soomla.Profile.ProfileEvents.OnLogoutFailed += onLogoutFailed;
	}

	void OnDisable()
	{
		Soomla.Profile.ProfileEvents.OnLoginStarted -= onLoginStarted;
		Soomla.Profile.ProfileEvents.OnLoginFinished -= onLoginFinished;
		Soomla.Profile.ProfileEvents.OnLoginCancelled -= onLoginCancelled;
		Soomla.Profile.ProfileEvents.OnLoginFailed -= onLoginFailed;
		Soomla.Profile.ProfileEvents.OnLogoutStarted -= onLogoutStarted;
		Soomla.Profile.ProfileEvents.OnLogoutFinished -= onLogoutFinished;
		Soomla.Profile.ProfileEvents.OnLogoutFailed -= onLogoutFailed;
	}

	private void onLoginStarted(Soomla.Profile.Provider provider, bool autoLogin, string payload) 
	{
		m_connecting = true;
	}
	private void onLoginFinished(Soomla.Profile.UserProfile userProfileJson, bool autoLogin, string payload) 
	{
		m_connecting = false;
	}
	public void onLoginCancelled(Soomla.Profile.Provider provider, bool autoLogin, string payload) 
	{
		m_connecting = false;
	}
	public void onLoginFailed(Soomla.Profile.Provider provider, string message, bool autoLogin, string payload) 
	{
		m_connecting = false;
	}

	private void onLogoutStarted(Soomla.Profile.Provider provider)
	{
		m_connecting = true;
	}
	private void onLogoutFinished(Soomla.Profile.Provider provider)
	{
		m_connecting = false;
	}
	private void onLogoutFailed(Soomla.Profile.Provider provider, string message)
	{
		m_connecting = false;
	}

	private void OnNetworkDown()
	{
		m_connecting = false;

		// Both network handlers unsubscribe the pair, so only the first one to fire acts for a
		// login attempt.
		SIGManager.authModule.OnNetworkDown -= OnNetworkDown;
		SIGManager.authModule.OnNetworkUp -= OnNetworkUp;

		MessageNotifyScreen.CreateMessage(string.Empty, LocalizationManager.GetInstance().GetText("NetworkDown"), "OK", delegate() 
	    {
			AudioManager.Instance.PlayButtonDefault();
		}).Show();
	}
	
	private void OnNetworkUp ()
	{
		SIGManager.authModule.OnNetworkDown -= OnNetworkDown;
		SIGManager.authModule.OnNetworkUp -= OnNetworkUp;
	}

	override public void OnClick()
	{
		// Clicks are ignored while a login or logout is in progress.
		if(m_connecting) return;

		if(m_connected)
		{
			if(!m_connectOnly)
			{
				SIGManager.authModule.FacebookLogout();
			}
		}
		else
		{ 
			// Set before the login call so the button reads busy even before the started event
			// arrives.
			m_connecting = true;

			SIGManager.authModule.OnNetworkDown += OnNetworkDown;
			SIGManager.authModule.OnNetworkUp += OnNetworkUp;

			SIGManager.authModule.FacebookLogin();
		}
		base.OnClick();
	}
}
