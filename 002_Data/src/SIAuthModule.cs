/*
 * Handles Facebook login and contact loading through Soomla Profile, after first checking network
 * reachability. Init stores the options and starts a coroutine that pings a fixed address. Only
 * when that ping finishes in time does the coroutine subscribe the profile and leaderboard
 * handlers, initialize SoomlaProfile and set m_initialized. Contacts arrive page by page into the
 * SIProfileOptions store, and OnContactsLoaded fires after the last page. If FacebookLogin is
 * called before initialization, it reruns the check with login requested, so the login happens
 * when Soomla reports the profile as initialized.
 */
using UnityEngine;
using Soomla;
using Soomla.Profile;
using QUAMEBEX.Data;
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;

using SmartLocalization;
public class SIAuthModule : SIModule
{
    /// <summary>
    /// Becomes true only after a successful network check, and nothing here sets it back to false.
    /// FacebookLogin, FacebookLogout and IsFacebookLogged all branch on it.
    /// </summary>
    bool m_initialized = false;

    public event System.Action OnContactsLoaded;
    public event System.Action OnNetworkDown;
    public event System.Action OnNetworkUp;
    public event System.Action<QUAMEBEXDataContact> OnProfileUpdated;

    public bool initialized
    {
        get
        {
            return m_initialized;
        }
    }

    /// <summary>
    /// Holds the running check so that a later Initialize stops it before starting another one. The
    /// coroutine clears it when it ends.
    /// </summary>
    Coroutine m_initializeCoroutine = null;

    public void Init ( SIProfileOptions options )
	{
		base.Init ( options );

        SIServer.DebugLog(">>> SIAuthModule: Init");

        Initialize(false);
    }

    public SIProfileOptions GetOptions ()
	{
		return (SIProfileOptions) m_options;
	}

    //
	// Inner workings method

    void Initialize(bool login)
    {
        // Does nothing once initialized. Each call made before then restarts the network check
        // from the beginning.
        if (!m_initialized)
        {
            if (m_initializeCoroutine != null)
            {
                SIServer.DebugLog(">>> Stop old ping...");
                StopCoroutine(m_initializeCoroutine);
            }
            m_initializeCoroutine = StartCoroutine(InitializeIfConnected(login));
        }
    }

    IEnumerator InitializeIfConnected(bool login)
    {
        string ip = "8.8.8.8";

        SIServer.DebugLog(">>> SIAuthModule: Pinging [" + ip + "]...");

        Ping ping = new Ping(ip);
        float startTime = Time.time;

        // Waits in one-second steps while the ping is unfinished and under 3 seconds of Time.time
        // have passed. Starting at t, the checks come at t+1 and t+2 and the loop exits at t+3, so
        // there are at most three waits.
        while (!ping.isDone && Time.time < (startTime + 3) )
        {
            yield return new WaitForSeconds(1);

            SIServer.DebugLog(">>> SIAuthModule: Pinging...");
        }

        // An unfinished ping counts as no network: no handlers are subscribed and m_initialized
        // stays false, so a later Init or FacebookLogin tries again.
        if (!ping.isDone)
        {

            SIServer.DebugLog(">>> SIAuthModule: Network is DOWN");

            ReportNetworkDown();
        }
        else
        {

            SIServer.DebugLog(">>> SIAuthModule: Network is UP");

            ReportNetworkUp();

            // The profile-initialized handler is added only when a login was requested, and that
            // handler then starts the Facebook login.
            if (login)
            {
                ProfileEvents.OnSoomlaProfileInitialized += OnSoomlaProfileInitialized;

            }

            ProfileEvents.OnLoginFinished += OnLoginFinished;
            ProfileEvents.OnLogoutFinished += OnLogoutFinished;

            ProfileEvents.OnGetContactsFinished += OnGetContactsFinished;

            SIServer.OnContactLeaderboardLoaded += OnContactLeaderboardLoaded;

            // Subscribing first means the handlers are in place before Initialize can raise
            // profile events.
            SoomlaProfile.Initialize();

            m_initialized = true;
        }

        // The handle is cleared on both the up and the down path, once the coroutine is finishing.
        m_initializeCoroutine = null;
    }

    //
    // Events

    void OnSoomlaProfileInitialized()
    {
        SoomlaProfile.Login(Provider.FACEBOOK);

    }

    void OnLoginFinished ( UserProfile profile, bool autoLogin, string payload )
	{
        // Only Facebook logins trigger a contacts request.
        if ( profile.Provider == Provider.FACEBOOK )
		{
            SIServer.DebugLog(">>> SIAuthModule: FACEBOOK Logged [" + FB.IsLoggedIn + "] App Id [" + FB.AppId + "] User id [" + AccessToken.CurrentAccessToken.UserId + "]");

            SoomlaProfile.GetContacts(Provider.FACEBOOK,true);

        }
    }

    void OnLogoutFinished ( Provider provider )
	{
        // Logging out removes the stored contacts for that provider.
        GetOptions().ClearContacts(provider);
	}

    void OnGetContactsFinished ( Provider provider, SocialPageData<UserProfile> profiles, string payload )
	{
        SIServer.DebugLog(">>> SIAuthModule: PROFILES page [" + profiles.PageNumber + "] data [" + profiles.PageData.Count + "] more [" + profiles.HasMore + "]");

        // Page 1 starts a fresh list: stored contacts are cleared and the user's own profile is
        // added first. For example, pages of 25 and 10 contacts leave 36 entries and raise
        // OnContactsLoaded once, after page 2.
        if (profiles.PageNumber == 1)
        {
            GetOptions().ClearContacts(provider);

            QUAMEBEXDataContact myProfile = new QUAMEBEXDataContact(SoomlaProfile.GetStoredUserProfile(provider));

            GetOptions().AddContact(myProfile);
        }

        foreach (UserProfile profile in profiles.PageData)
        {

            QUAMEBEXDataContact contact = new QUAMEBEXDataContact(profile);

            GetOptions().AddContact(contact);
        }

        if ( profiles.HasMore )
        {
            // The next page is always requested from Facebook, whatever provider the callback
            // reported.
            SoomlaProfile.GetContacts(Provider.FACEBOOK);
        }
        else
        {

            ReportContactsLoaded();
        }
    }

    void OnContactLeaderboardLoaded(string facebookId, Dictionary<string,string> scores)
    {
        // Leaderboard scores keyed by Facebook id go straight into the profile options.
        GetOptions().UpdateLeaderboards(facebookId, scores);
    }

    //
    // Public methods

    public void FacebookLogin ()
	{
        // Before initialization the login is deferred until the network check and profile
        // initialization have completed.
        if (!m_initialized)
        {
            Initialize(true);
        }
        else
        {
            SoomlaProfile.Login(Provider.FACEBOOK);
        }
	}

	public void FacebookLogout ()
	{
        // Logout is ignored until the module is initialized.
        if (m_initialized)
        {
            SoomlaProfile.Logout(Provider.FACEBOOK);
        }
	}

	public bool IsFacebookLogged ()
	{
        // Reports false before initialization, without querying SoomlaProfile.
        if (m_initialized)
        {
            return SoomlaProfile.IsLoggedIn(Provider.FACEBOOK);
        }
        else
        {
            return false;
        }
	}

    //
    // Report events

    void ReportContactsLoaded()
    {
        // The null check avoids invoking an event that has no subscribers.
        if (OnContactsLoaded != null)
        {
            OnContactsLoaded();
        }
    }

    void ReportNetworkDown()
    {
        if (OnNetworkDown != null)
        {
            OnNetworkDown();
        }
    }

    void ReportNetworkUp()
    {
        if (OnNetworkUp != null)
        {
            OnNetworkUp();
        }
    }

    /// <summary>
    /// Public, so other code can raise OnProfileUpdated.
    /// </summary>
    public void ReportProfileUpdated ( QUAMEBEXDataContact profile )
	{
        if (OnProfileUpdated != null)
        {
            OnProfileUpdated( profile );
        }
    }
}
