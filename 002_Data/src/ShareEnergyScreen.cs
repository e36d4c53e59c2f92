/*
 * Lists the player's social-network friends so they can ask for, send or accept energy gifts, then
 * shows a reward message when the request succeeds. Init stores the chosen method, sets the texts,
 * clears old rows and starts an asynchronous friend fetch. Each FacebookHelper call is paired with
 * a static event handler that removes itself when it fires. The friends arrive first, then their
 * photos, and only then are the rows built. Row selections feed the parallel lists of selected
 * friends and request ids, which Submit uses to send the request before the panel closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShareEnergyScreen : newMenuScript
{
	#region SINGLETON CODE

	/// <summary>
	/// Singleton instance.
	/// </summary>
	private static ShareEnergyScreen s_instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static ShareEnergyScreen GetInstance()
	{
		return s_instance;
	}
	#endregion

	/// <summary>
	/// List of the object parent of the friends.
	/// </summary>
	[SerializeField]
	private GameObject m_friendsList;
	/// <summary>
	/// Prefab for the friends.
	/// </summary>
	[SerializeField]
	private GameObject m_friendPrefab;

	/// <summary>
	/// The action button.
	/// </summary>
	[SerializeField]
	private Button m_button;
	/// <summary>
	/// The panel title text.
	/// </summary>
	[SerializeField]
	private Text m_titleText;
	/// <summary>
	/// The panel subtitle text.
	/// </summary>
	[SerializeField]
	private Text m_subTitleText;
	/// <summary>
	/// The text of the action button.
	/// </summary>
	[SerializeField]
	private Text m_buttonText;

	/// <summary>
	/// The loading spinner.
	/// </summary>
	[SerializeField]
	private LoadingEffect m_loadingEffect;

	/// <summary>
	/// Event that fires when the panel is closed.
	/// </summary>
	private event EventHandler m_energyPanelClosed;

	/// <summary>
	/// List with the user Friends.
	/// </summary>
	private List<Friend> m_friends;

	/// <summary>
	/// One entry per fetched friend, in the same order as the friend list, so that
	/// FillScrollWithFriends can pair m_friends[i] with m_requests[i].
	/// </summary>
	private List<RequestInfo> m_requests;
	/// <summary>
	/// List with the user Friends that have been selected.
	/// </summary>
	private List<Friend> m_friendsSelected;

	/// <summary>
	/// List with the request ids of the selected friends.
	/// </summary>
	private List<string> m_friendsRequestSelected;

	/// <summary>
	/// The current method.
	/// </summary>
	private FacebookHelper.FacebookMethod m_currentMethod;

	/// <summary>
	/// Set once rows have been built, so Initialize knows to destroy them when the panel is
	/// reopened, and so a second photo callback does not add the rows again.
	/// </summary>
	private bool m_areFriendsLoaded;

	/// <summary>
	/// The gameObject of this object. This is cached from the inherited 'gameObject' property.
	/// </summary>
	private GameObject m_gameObject;
	/// <summary>
	/// Gets the gameObject of this object. This property is cached to optimize performances.
	/// </summary>
	/// <value>The gameObject.</value>
	private GameObject m_GameObject{
		get{
			if(m_gameObject == null){
				m_gameObject = gameObject;
			}
			return m_gameObject;
		}
	}

	/// <summary>
	/// The LocalizationManager Instance. This is cached from the LocalizationManager.GetInstance().
	/// </summary>
	private LocalizationManager m_localizationManagerInstance;
	/// <summary>
	/// Gets the LocalizationManager instance. This property is cached to optimize performances.
	/// </summary>
	/// <value>The LocalizationManager instance.</value>
	private LocalizationManager m_LocalizationManagerInstance{
		get{
			if(m_localizationManagerInstance == null){
				m_localizationManagerInstance = LocalizationManager.GetInstance();
			}
			return m_localizationManagerInstance;
		}
	}


	/// <summary>
	/// The friend list built for the Honor method, which is then passed on to the photo download.
	/// </summary>
	public List<Friend> s_friendsList;
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	/// <summary>
	/// Init the specified method.
	/// </summary>
	/// <param name="method">Method.</param>
	public void Init(FacebookHelper.FacebookMethod method)
	{
		m_currentMethod = method;
		Init();
	}

	/// <summary>
	/// Pseudo-constructor to initialize the object.
	/// Called only one time before awake.
	/// </summary>
	public override void Init()
	{
		base.Init ();
		Initialize();
	}

	/// <summary>
	/// Finish this instance.
	/// It's removing the object after the close animation.
	/// </summary>
	public override void Finish()
	{
		base.Finish ();
	}

	/// <summary>
	/// Event triggered when the close button is pressed.
	/// </summary>
	public void OnCloseButton()
	{
		Close();
		AudioManager.Instance.PlayButtonDefault();
	}

	/// <summary>
	/// Event triggered when the action button is pressed.
	/// </summary>
	public void Submit()
	{
		// The request is only started here, and the panel closes straight away. The result arrives
		// later through the matching static handler, which shows the reward window.
		switch(m_currentMethod)
		{
			case FacebookHelper.FacebookMethod.AskFor:
				AskForLifeForceRequest();
				break;
			case FacebookHelper.FacebookMethod.Honor:
				HonorLifeForceRequest();
				break;
			case FacebookHelper.FacebookMethod.Send:
				SendLifeForceRequest();
				break;
			default:
				break;
		}
		Close();
		AudioManager.Instance.PlayButtonDefault();
	}

	/// <summary>
	/// Requests the current Friends for a LifeForce.
	/// </summary>
	public void AskForLifeForceRequest()
	{
		FacebookHelper.s_askForReceived += Handles_askForReceived;
		FacebookHelper.AskForRequest (m_LocalizationManagerInstance.GetText ("AskForLifeForceTitle"), m_LocalizationManagerInstance.GetText ("AskForLifeForceMessage"), GetFriendsIds (), String.Empty, "YOUR_FACEBOOK_OBJECT_ID");
    }

	/// <summary>
	/// Honor the current Friends for a LifeForce.
	/// </summary>
	public void HonorLifeForceRequest()
	{
		// For each selected request id, a HonorRequest is sent for every entry in
		// FacebookHelper.s_honorFriendsList with the same Id_Request. Each match adds another
		// Handlee_honorRequestReceived subscription, and each firing of s_requestsReceived removes one.
		FacebookHelper.s_honorReceived += Handles_honorReceived;
		for (int i = 0; i < m_friendsSelected.Count; i++) {
			for (int j = 0; j < FacebookHelper.s_honorFriendsList.Count; j++) {
				// Indexes m_friendsRequestSelected with the loop bound of m_friendsSelected. This
				// relies on SelectFriend always adding and removing from both lists together.
				if (m_friendsRequestSelected [i].Equals (FacebookHelper.s_honorFriendsList [j].Id_Request)) {
					FacebookHelper.s_requestsReceived += Handlee_honorRequestReceived;
					FacebookHelper.HonorRequest (m_friendsRequestSelected [i]);
				}
			}
		}
	}

	/// <summary>
	/// Create a request for a LifeForce.
	/// </summary>
	public void SendLifeForceRequest()
	{
		FacebookHelper.s_sendReceived += Handles_sendReceived;
		FacebookHelper.SendRequest (m_LocalizationManagerInstance.GetText ("SendLifeForceTitle"), m_LocalizationManagerInstance.GetText ("SendLifeForceMessage"), GetFriendsIds (), "YOUR_FACEBOOK_OBJECT_ID");
    }

	/// <summary>
	/// Handles the event when the sendReceived is received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void Handles_sendReceived(object sender, BaseEventArgs e)
	{
		// The handler detaches itself before doing any work, so a later request of the same kind
		// does not fire it twice.
		FacebookHelper.s_sendReceived -= Handles_sendReceived;

		ShowCompletedMessage (e.IsAllOk, "send");
	}

	/// <summary>
	/// Handles the event when the askForReceived is received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void Handles_askForReceived(object sender, BaseEventArgs e)
	{
		
		FacebookHelper.s_askForReceived -= Handles_askForReceived;

		ShowCompletedMessage (e.IsAllOk, "askFor");
	}

	/// <summary>
	/// Handles the event when the honorReceiver is received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void Handles_honorReceived(object sender, BaseEventArgs e)
	{
		FacebookHelper.s_honorReceived -= Handles_honorReceived;

		ShowCompletedMessage (e.IsAllOk, "honor");
	}

	/// <summary>
	/// The action key must be one of "honor", "askFor" or "send" to get text. The window is pushed
	/// to the modal queue and the mission is reported only when isAllOk is true, so a failed
	/// request shows nothing.
	/// </summary>
	private void ShowCompletedMessage(bool isAllOk, string action)
	{
		if (isAllOk) {
            ModalViewGUIPrefabText modalWindow = ModalViewGUIPrefabText.LoadModalView<MissionCompletedWindow>(2, new string[]{ this.GetDescriptionText(action) }, new string[]{ this.GetTitleText(action) });
			newUIManager.GetInstance().GetComponent<ModalQueue>().PushModal(modalWindow);
			EventServer.MissionCompleted();
		}
	}

	/// <summary>
	/// Gets the description text of the window when a mission has been completed.
	/// </summary>
	/// <returns>The description text.</returns>
	/// <param name="action">Action.</param>
	public string GetDescriptionText(string action)
	{
		// Any other action string returns null, which ShowCompletedMessage would then pass on to
		// the modal as the description.
		switch (action) {
		case "honor":
			return LocalizationManager.GetInstance ().GetText ("ShareEnergyHonorDescription").ToLower ();
		case "askFor":
			return LocalizationManager.GetInstance ().GetText ("ShareEnergyAskForDescription").ToLower ();
		case "send":
			return LocalizationManager.GetInstance ().GetText ("ShareEnergySendDescription").ToLower ();
		}
		return null;
	}

	/// <summary>
	/// Gets the title text of the window when a mission has been completed.
	/// </summary>
	/// <returns>The title text.</returns>
	/// <param name="action">Action.</param>
	public string GetTitleText(string action)
	{
		switch (action) {
		case "honor":
				return LocalizationManager.GetInstance().GetText("ShareEnergyHonorTitle").ToLower();
			case "askFor":
				return LocalizationManager.GetInstance().GetText("ShareEnergyAskForTitle").ToLower();
			case "send":
				return LocalizationManager.GetInstance().GetText("ShareEnergySendTitle").ToLower();
		}
		return null;
	}


	//--------------------------------------
	// PRIVATE METHODS FRIENDS
	//--------------------------------------

	/// <summary>
	/// Init the panel and starts to initialize this instance.
	/// </summary>
	private void Initialize()
	{
		// The singleton is set on every Init, so GetInstance returns the most recently opened
		// panel.
		s_instance = this;
		SetPanelTexts ();
		// Submit starts disabled. SelectFriend enables it once at least one row is selected.
		SetButtonStateEnabled (false);

		if(m_areFriendsLoaded){
			FriendManager[] friendsPrefabs = m_friendsList.GetComponentsInChildren<FriendManager>();
			int j = friendsPrefabs.Length;
			for (int i = 0; i < j; ++i){
				Destroy(friendsPrefabs[i].gameObject);
			}
			m_areFriendsLoaded = false;
		}

		// The spinner stays on until Handlee_friendsPhotosReceived runs, whether or not that call
		// succeeds, or until the friend fetch reports failure. If the friend fetch itself
		// fails, the photo step is never started.
		m_loadingEffect.isLoading = true;
		GetFriends ();
		// Selections from a previous opening are dropped here, so a reopened panel starts with
		// nothing selected.
		m_friendsSelected = new List<Friend> ();
		m_requests = new List <RequestInfo>();
		m_friendsRequestSelected = new List<string>();
	}

	/// <summary> 
	/// Gets the friends from Facebook.
	/// </summary>
	private void GetFriends()
	{
		// For Honor, the friends come from pending requests, each carrying a request id. The other
		// methods use the plain friend list with no request data.
		if (m_currentMethod == FacebookHelper.FacebookMethod.Honor) {
			FacebookHelper.s_friendsReceived += Handlee_honorFriendsReceived;
			FacebookHelper.GetHonorFriends ();
		} else {
			FacebookHelper.s_friendsReceived += Handlee_friendsReceived;
			FacebookHelper.GetFriends ();
		}
	}

	/// <summary>
	/// Handles the event when the friendsReceived is received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void Handlee_honorFriendsReceived(object sender, BaseEventArgs e)
	{
		
		FacebookHelper.s_friendsReceived -= Handlee_honorFriendsReceived;
		if (e.IsAllOk) {
			// The sender object carries the result list. Its type must match the method that
			// started the fetch, or the cast yields null.
			List<HonorFriend> friends = sender as List<HonorFriend>;
			HonorFriendsListToList (friends);
			FacebookHelper.s_friendsPhotosReceived += Handlee_friendsPhotosReceived;
			// Photos are loaded as a coroutine on this component, so the download stops if this
			// GameObject is deactivated first.
			StartCoroutine (FacebookHelper.FillFriendPhotoTextures (s_friendsList));
		} else {
			m_loadingEffect.isLoading = false;
		}
	}

	private void Handlee_honorRequestReceived(object sender, BaseEventArgs e)
	{

		FacebookHelper.s_requestsReceived -= Handlee_honorRequestReceived;
	}
	/// <summary>
	/// Builds s_friendsList and m_requests in the same order, so index i in each refers to the same
	/// HonorFriend. For example, two honor friends give two Friends and two RequestInfos with their
	/// ids and petitions.
	/// </summary>
	private void HonorFriendsListToList(List<HonorFriend> friends){
		s_friendsList = new List<Friend> ();
		for (int i = 0; i < friends.Count; i++) {
			s_friendsList.Add (friends[i].Friend);
			RequestInfo rinfo = new RequestInfo ();
			rinfo.IdRequest = friends [i].Id_Request;
			rinfo.Petition = friends [i].Petition;
			m_requests.Add (rinfo);
		}

	}

	/// <summary>
	/// Handles the event when the friendsReceived is received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void Handlee_friendsReceived(object sender, BaseEventArgs e)
	{
		// A single empty RequestInfo is added once per friend. This keeps m_requests the same
		// length as the friend list for the non-Honor methods, which have no request ids.
		RequestInfo rinfo =new RequestInfo();
		FacebookHelper.s_friendsReceived -= Handlee_friendsReceived;
		if (e.IsAllOk) {
			List<Friend> friends = sender as List<Friend>;
			for(int i=0;i<friends.Count;i++){
				m_requests.Add(rinfo);
			}
			FacebookHelper.s_friendsPhotosReceived += Handlee_friendsPhotosReceived;
			StartCoroutine(FacebookHelper.FillFriendPhotoTextures(friends));
		} else {
			m_loadingEffect.isLoading = false;
		}
	}

	/// <summary>
	/// Handles the event when the friendsPhotosReceived is received.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">E.</param>
	private void Handlee_friendsPhotosReceived(object sender, BaseEventArgs e)
	{
		FacebookHelper.s_friendsPhotosReceived -= Handlee_friendsPhotosReceived;
		if (e.IsAllOk) {
			// The rows are built from the list returned with the photos, not from the list passed
			// to the coroutine.
			m_friends = sender as List<Friend>;

			if (!m_areFriendsLoaded) {
				FillScrollWithFriends ();
			}
		}
		m_loadingEffect.isLoading = false;
	}
		
	/// <summary>
	/// Sets the text of the panel.
	/// </summary>
	private void SetPanelTexts()
	{
		LocalizationManager localizationManager=LocalizationManager.GetInstance();
		switch(m_currentMethod)
		{
			case FacebookHelper.FacebookMethod.AskFor:
				m_titleText.text = localizationManager.GetText("AskForLifeForceTitle") ;
				m_subTitleText.text = localizationManager.GetText("AskForLifeForceSubtitle") ;
				m_buttonText.text = localizationManager.GetText("Done");
				break;
			case FacebookHelper.FacebookMethod.Honor:
				m_titleText.text = localizationManager.GetText("HonorLifeForceTitle") ;
				m_subTitleText.text = localizationManager.GetText("HonorLifeForceSubtitle") ;
				m_buttonText.text = localizationManager.GetText("Done");
				break;
			case FacebookHelper.FacebookMethod.Send:
				m_titleText.text = localizationManager.GetText("SendLifeForceTitle") ;
				m_subTitleText.text = localizationManager.GetText("SendLifeForceSubtitle") ;
				m_buttonText.text = localizationManager.GetText("Done") ;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Fills the scroll with the user friends.
	/// </summary>
	private void FillScrollWithFriends()
	{
		// Each row gets its Friend, its matching RequestInfo, the selection callback and a
		// reference to m_energyPanelClosed, so Close can notify every row.
		int friendsCount = m_friends.Count;
		for(int i = 0; i < friendsCount; i++){
			GameObject friendObject = (GameObject)GameObject.Instantiate(m_friendPrefab);
			FriendManager friendMgr = friendObject.GetComponent<FriendManager>();
			friendMgr.SetFriend(m_friends[i], m_requests [i], new Action<bool, Friend, string>(SelectFriend), ref m_energyPanelClosed);
			// The false argument keeps the prefab's local layout instead of its world position
			// when it is parented.
			friendObject.transform.SetParent(m_friendsList.transform, false);
		}
		
		if(friendsCount > 0){
			// The content height is 120 units per row, for example 5 friends give a height of 600.
			// An empty list leaves the size alone and m_areFriendsLoaded false.
			m_friendsList.GetComponent<RectTransform>().sizeDelta = new Vector2(0, friendsCount * 120);
			m_areFriendsLoaded = true;
		}
	}

	/// <summary>
	/// Event triggered when any friend is selected.
	/// </summary>
	private void SelectFriend()
	{
		SetButtonStateEnabled();
	}

	/// <summary>
	/// Event triggered when the last friend selected is unselected.
	/// </summary>
	private void UnselectFriend()
	{
		SetButtonStateEnabled(false);
	}

	/// <summary>
	/// Closes this panel.
	/// </summary>
	private void Close()
	{
		// Subscribers are the friend rows wired in FillScrollWithFriends. The panel is deactivated
		// rather than destroyed, so its rows remain until the next Initialize.
		if(m_energyPanelClosed != null){
			m_energyPanelClosed(null, new EventArgs());
		}
		m_GameObject.SetActive(false);
	}

	/// <summary>
	/// Sets the state of the friend.
	/// </summary>
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	private void SetButtonStateEnabled(bool isEnabled = true)
	{
		m_button.interactable = isEnabled;
		// A disabled button shows its text at half opacity, and an enabled one at full white.
		m_buttonText.color = new Color(1, 1, 1, isEnabled ? 1 : 0.5f);
	}

	/// <summary>
	/// Selects the friend.
	/// </summary>
	/// <param name="isSelected">If set to <c>true</c> is selected.</param>
	/// <param name="friend">Friend.</param>
	private void SelectFriend(bool isSelected, Friend friend, string idRequest)
	{
		// Removal works by equality, so a duplicate request id removes only the first matching
		// entry.
		if(isSelected){
			m_friendsSelected.Add(friend);
			m_friendsRequestSelected.Add (idRequest);
		}
		else{
			m_friendsSelected.Remove(friend);
			m_friendsRequestSelected.Remove(idRequest);
		}

		// The button is enabled only while at least one friend is selected.
		SetButtonStateEnabled(m_friendsSelected.Count > 0);
	}

	/// <summary>
	/// Gets the selected friends Ids.
	/// </summary>
	/// <returns>The friends identifiers.</returns>
	private string[] GetFriendsIds()
	{
		int friends = m_friendsSelected.Count;
		string[] friendsIds = new string[friends];
		for(int i = 0; i < friends; i++){
			// The order of the ids follows the order in which the friends were selected.
			friendsIds[i] = m_friendsSelected[i].User.Id;
		}
		return friendsIds;
	}
}
