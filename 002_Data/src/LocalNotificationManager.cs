/*
 * Wraps the UTNotifications manager so the game can schedule local notifications, cancel them, and
 * react to plugin callbacks. Reading m_pushManager runs Initialize the first time. Initialize
 * subscribes to the app-entry event and the plugin's registration and click events, then
 * initializes the plugin. Scheduling is skipped while notifications are disabled; otherwise it
 * raises the delay to a configured minimum and attaches grouping attributes. A reported
 * registration id is stored in a token field chosen by provider name, and a server sync call
 * follows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class LocalNotificationManager : PSBehaviour {
	private const int TIMEOUT_MINUTES = 90;
	private const bool handleReceivedNotifications = false;
	private const string defaultTitle = "Infinite Skater";
	private const string notificationProfile = "skate";
	
	/// <summary>
	/// Set only by the first Awake, so GetInstance returns that first instance even if more are
	/// created.
	/// </summary>
	private static LocalNotificationManager m_instance;
	
	private bool m_initialized;
	private Coroutine m_checkCoroutine;
	private bool m_notificacionsEnabled = true;
	
	/// <summary>
	/// Any read of this property initializes the plugin first, so callers never see an
	/// uninitialized manager.
	/// </summary>
	private UTNotifications.Manager m_pushManager {
		get {
			if(!m_initialized) {
				Initialize();
			}
			return UTNotifications.Manager.Instance;
		}
	}
	
	private string m_timeOut {
		get { return PlayerPrefs.GetString("NotifyTimeOut", DateTime.Now.ToString()); }
		set { PlayerPrefs.SetString("NotifyTimeOut", value); }
	}
	
	private SettingsToggleButton m_SettingsSwitch {
		get{ return newUIManager.GetInstance().GetmainUI().GetMenu<SettingsScreen>().m_notifications;}
	}
	
	// Methods -------------------
	public static LocalNotificationManager GetInstance() {
		return m_instance;
	}
	
	public bool IsNotiticationsEnabled() {
		return m_notificacionsEnabled;
	}
	
	/// <summary>
	/// Disabling only blocks later ScheduleLocalNotification calls; notifications already scheduled
	/// stay in place.
	/// </summary>
	public void SetNotificationsEnabled(bool enable) {
		m_notificacionsEnabled = enable;
		if (enable) {
			Initialize();
			CheckEnabledNotifications(true);
		}
	}
	
	public void RemoveNotifications() {
		m_pushManager.CancelAllNotifications();
	}
	
	public void ScheduleLocalNotification(LocalNotificationId id, string title, string text, TimeSpan time, string groupName = null, bool groupSummary = false) {
		if(!m_notificacionsEnabled) {
			return;
		}
		
		if(string.IsNullOrEmpty(title)) {
			title = defaultTitle;
		}
		
		// The cast drops fractional seconds: for example, 90.9 s becomes 90. The result is then
		// raised to MinimumNotificationTime, so a 10 s span with a minimum of 60 fires after 60 s.
		int seconds = (int) time.TotalSeconds;
		int minSeconds = GameLogic.GetInstance().GetComponent<Constants>().MinimumNotificationTime;
		if(seconds < minSeconds) {
			seconds = minSeconds;
		}
		
		// Attributes stay null when no group is given; the summary flag is only added together
		// with a group name.
		Dictionary<string, string> customAttributes = null;
		if(groupName != null) {
			customAttributes = new Dictionary<string, string>();
			customAttributes.Add("notification_group", groupName);
			if(groupSummary) {
				customAttributes.Add("notification_group_summary", "true");
			}
		}
		
		// The enum value of id becomes the integer notification id handed to the plugin.
		m_pushManager.ScheduleNotification(seconds, title, text, (int)id, customAttributes, notificationProfile);
	}
	
	// Static Methods -------------------
	public static void ShowEnableOfferNotificationsMessage() {
	}
	
	// Private Methods -------------------
	private void Initialize() {
		if(m_initialized) {
			return;
		}
		// Set before the m_pushManager reads below, because that getter calls Initialize whenever
		// this flag is false.
		m_initialized = true;
		
		// Register Events
		EventServer.EnterApplicationEvent += RemoveNotifications;
		
		m_pushManager.OnSendRegistrationId += SendRegistrationId;
		m_pushManager.OnNotificationClicked += OnNotificationClicked;
		
		bool initialized = m_pushManager.Initialize(handleReceivedNotifications, 0, false);
		bool areEnabled = m_pushManager.NotificationsEnabled();
	}
	
	void Awake() {
		// The first instance wins; later ones do not replace the static reference.
		if (m_instance == null) {
			m_instance = this;
		}
	}
	
	void Start() {
		CheckEnabledNotifications();
	}
	
	void OnApplicationPause(bool pause) {
		// Pausing stops a pending check. Resuming starts a new one.
		if(pause) {
			if(m_checkCoroutine != null) {
				StopCoroutine(m_checkCoroutine);
				m_checkCoroutine = null;
			}
		} 
		else {
			CheckEnabledNotifications(true);
		}
	}
	
	private void CheckEnabledNotifications(bool showMessage = false) {
		// Stopping the previous run keeps at most one check coroutine alive.
		if(m_checkCoroutine != null) {
			StopCoroutine(m_checkCoroutine);
		}
		m_checkCoroutine = StartCoroutine(CheckEnabledNotificationsCoroutine(true));
	}
	
	private IEnumerator CheckEnabledNotificationsCoroutine(bool showMessage) {
		m_checkCoroutine = null;
		yield break;
	}
	
	private void SendRegistrationId(string providerName, string registrationId){
		// Each known provider writes the id to its own token field and then requests a server
		// sync; an unknown provider name changes nothing.
		if(providerName == "iOS"){
			SIServerBundleInfo.apnToken = registrationId;
			// try synchronize the new token with the server
			SIGManager.syncModule.AuthenticateWithFacebook();
		} else
		if(providerName == "GooglePlay"){
			SIServerBundleInfo.gcmToken = registrationId;
			// try synchronize the new token with the server
			SIGManager.syncModule.AuthenticateWithFacebook();
		} else 
		if(providerName == "Amazon"){
			SIServerBundleInfo.admToken = registrationId;
			// try synchronize the new token with the server
			SIGManager.syncModule.AuthenticateWithFacebook();
		} 
	}
	
	private void OnNotificationClicked(UTNotifications.ReceivedNotification notification) {
		// fail safe for old scoreboard push notifications
		if(notification.text.Contains("score") && GameLogic.GetInstance().gameState == default(GameLogic.GameState)) {
			newUIManager.GetInstance().OpenPanel<LeaderboardsScreen>();
		}
	}
	
	private void OnNotificationsReceived(IList<UTNotifications.ReceivedNotification> receivedNotifications) {
		foreach(var n in receivedNotifications) {
		}
	}
}
