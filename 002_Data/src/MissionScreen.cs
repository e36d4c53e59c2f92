/*
 * Lists the primary mission and the secondary missions held by the MissionsHandler on GameLogic.
 * Awake builds the frames once: the primary frame, one frame per current secondary mission, and a
 * currency bar. Each Init subscribes to MissionCompletedEvent and refreshes the frames, adding new
 * frames when needed and hiding spare ones. Claiming a reward or completing a mission sets
 * m_needsLinking, and the next OnGUI pass rebuilds grid navigation. Finish unsubscribes from the
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MissionScreen : newMenuScript, IPanel
{
	[SerializeField] private RectTransform	m_missions;
	[SerializeField] private GameObject m_primaryMissionPrefab;
	[SerializeField] private GameObject m_secodaryMissionPrefab;
	[SerializeField] private GameObject m_currencyBarPrefab;

	private PrimaryMissionFrame 	m_primaryMission;
	private List<SecondaryMissionFrame> m_secondaryMissions = new List<SecondaryMissionFrame>();
	private MissionsHandler m_missionHandler;
	private bool m_needsLinking;
	private string m_entryName;

	public override void Init()
	{
		// Scene colors and the UI background are changed before base.Init runs.
		EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, 0f);
		newUIManager.GetInstance().EnableBackground(false);

		base.Init();

		RegisterEvents();
		Initialize();

		// Searches the scene by name for "BackButton" and hides it when back UI is disabled.
		if (!IsBackUIEnabled)
		{
			GameObject go = GameObject.Find("BackButton");
			if(go != null)
				go.SetActive(false);
		}
	}

	public void OnGUI()
	{
		// Relinking is deferred to OnGUI and runs only once after each change, when selection is
		// allowed to respond.
		if (ShouldSelectRespond() && m_needsLinking)
		{
			// If linking yields only UnselectedStartState, there is no node to start on, so the
			// current selection is cleared.
			string buttonSelector = LinkGridLayoutNodes(null, CurrentSelectState);
			if(buttonSelector != UnselectedStartState)
				SetSelectStartState(buttonSelector);
			else
				ClearCurrentState();

			m_needsLinking = false;
		}

		base.OnGUI();
	}

	public override void Finish()
	{
		UnregisterEvents();
		base.Finish();
	}

	public override void RegisterEvents()
	{
		EventServer.MissionCompletedEvent += UpdateMenu;
	}

	public override void UnregisterEvents()
	{
		EventServer.MissionCompletedEvent -= UpdateMenu;
	}

	public void OnBackButton()
	{
		newUIManager.GetInstance().ClosePanel();
		AudioManager.Instance.PlayButtonDefault();
	}

	public void ClaimMissionReward(int index, GenericMission mission)
	{
		// index is the frame's position in the local list, while mission.index identifies the
		// mission to the handler. The frame is hidden rather than destroyed so Initialize can
		// reuse it.
		m_secondaryMissions[index].gameObject.SetActive(false);
		mission.ClaimReward();
		m_missionHandler.RemovedSecondaryMission(mission.index);
		m_needsLinking = true;

		if(MissionsReminder.shouldShow)
			MissionsReminder.RegisterClaim();
	}

	void Awake()
	{
		m_missionHandler = GameLogic.GetInstance().GetComponent<MissionsHandler>();

		InstantiatePrimaryMission();
		PreloadSecondaryMissions();

		var currencyBarGO = Instantiate(m_currencyBarPrefab);
		currencyBarGO.transform.SetParent(transform, false);

	}

	void Initialize()
	{
		// Sets the container's world y to -200 each time the screen opens.
		m_missions.position = new Vector3(m_missions.position.x, -200, m_missions.position.z);
		m_primaryMission.UpgradeFrame(m_missionHandler.GetPrimaryMission());
		int numMissionsNeeded = m_missionHandler.GetSecondaryMissionCount();
		for(int i = 0; i < numMissionsNeeded; ++i)
		{
			// Grows the frame list one frame at a time. For example, with 3 frames and 4 missions,
			// a fourth frame is created when i reaches 3, before it is indexed.
			if(i == m_secondaryMissions.Count)
				InstantiateSecondaryMission();

			m_secondaryMissions[i].Initialize(i, m_missionHandler.GetSecondaryMission(i));
			m_secondaryMissions[i].gameObject.SetActive(true);
		}

		// Frames beyond the current mission count stay in the list but are hidden.
		for(int i = numMissionsNeeded; i < m_secondaryMissions.Count; ++i)
			m_secondaryMissions[i].gameObject.SetActive(false);

		// Each incomplete mission's frame is moved to the end in list order. As a result,
		// completed frames stay first and incomplete ones keep their relative order after them.
		foreach(var sm in m_secondaryMissions.ToArray())
		{
			if(!sm.mission.isCompleted)
				sm.transform.SetAsLastSibling();
		}
	}

	void UpdateMenu()
	{
		// Selection is dropped because navigation links are rebuilt. Only the primary frame is
		// refreshed here.
		EventSystem.current.SetSelectedGameObject(null);
		m_primaryMission.UpgradeFrame(m_missionHandler.GetPrimaryMission());
		m_needsLinking = true;
	}

	void PreloadSecondaryMissions()
	{
		// Creates one secondary frame per mission known at Awake; Initialize adds more later if
		// the count grows.
		var missionCount = m_missionHandler.GetSecondaryMissionCount();
		for(int i = 0; i < missionCount; ++i)
			InstantiateSecondaryMission();
	}

	void InstantiateSecondaryMission()
	{
		var secondaryMissionGO = Instantiate(m_secodaryMissionPrefab);
		secondaryMissionGO.transform.SetParent(m_missions, false);
		m_secondaryMissions.Add(secondaryMissionGO.GetComponent<SecondaryMissionFrame>());
	}

	void InstantiatePrimaryMission()
	{
		var primaryMissionGO = Instantiate(m_primaryMissionPrefab);
		primaryMissionGO.transform.SetParent(m_missions, false);
		m_primaryMission = primaryMissionGO.GetComponent<PrimaryMissionFrame>();
	}

	bool IPanel.IsActive()
	{
		return IsActive();
	}
}
