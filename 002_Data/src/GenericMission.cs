/*
 * Counts gameplay events towards a target and completes a mission once the target is reached.
 * ActivateMission registers the mission with EventServer under its event name, and the OnEvent
 * overloads add to the progress. When progress reaches value, Finish unregisters the mission,
 * marks it completed, notifies the parent, queues a popup for typed missions and calls
 * EventServer.MissionCompleted. The parent must be set before completion. Display text comes
 * either from the before/after key lists or from the mission type key. CompareTo puts completed
 * missions after incomplete ones.
 */
using System.Collections.Generic;
using SmartLocalization;
using System.Text;

public class GenericMission : System.IComparable<GenericMission>
{
	protected int m_index;
	private bool m_isCompleted;
	protected Reward m_reward;
	
	private float m_progress;
	private int m_value;
	private string m_event;
	private string m_resetEvent;
	private System.Boolean m_isPersistent;

	private string m_missionType;

    private System.Collections.Generic.List<string> m_textBefore;
	private System.Collections.Generic.List<string> m_textAfter;


	/// <summary>
	/// This constructor leaves m_missionType null, so GetGenericText builds the text from the two
	/// key lists and completion shows no popup.
	/// </summary>
	public GenericMission(int index, Reward reward, string eventName, int value,System.Boolean isPersistent, System.Collections.Generic.List<string> textBefore, System.Collections.Generic.List<string> textAfter)
    {
		m_index = index;
		m_reward = reward;
		m_event = eventName;
		m_value = value;
		m_isPersistent = isPersistent;
		m_textBefore = textBefore;
		m_textAfter = textAfter;
	}

	/// <summary>
	/// This constructor leaves the text lists null, so the text comes from the mission type key and
	/// completion queues a popup.
	/// </summary>
	public GenericMission(int index, Reward reward, string eventName, int value,System.Boolean isPersistent, string missionType)
    {
		m_index = index;
		m_reward = reward;
		m_event = eventName;
		m_value = value;
		m_isPersistent = isPersistent;
		m_missionType = missionType;
	}

	public virtual void ActivateMission()
    {
		RegisterEvents();
	}

	/// <summary>
	/// Unregistering first means no further events reach the mission, so it cannot complete twice.
	/// </summary>
	public virtual void Finish()
    {
		UnregisterEvents();
		ObjetiveCompleted();
	}

	public void ClaimReward()
    {
		if(reward != null)
        {
			reward.Claim();
		}
	}
		
	// base events
	public void OnEvent() 
	{
		// Returns early when the fte object asks missions to pause; a missing fte does not block
		// progress here.
		if (GameLogic.GetInstance().fte != null && GameLogic.GetInstance().fte.ShouldStopMissions())
			return;
		
		// Each call adds one, so with value 3 the third call completes the mission. Progress is
		// not capped at value.
		m_progress++;
		if(m_progress >= m_value)
		{
			Finish();
		}
	}

	/// <summary>
	/// A false argument is ignored and does not reset progress.
	/// </summary>
	public void OnEvent(bool b) 
	{
		if(b)
        {
			OnEvent();
		}
	}
	
	public void OnEvent(int b) 
	{
        if (GameLogic.GetInstance().fte.ShouldStopMissions())
            return;
		
		m_progress += b;
		if(m_progress >= m_value)
		{
			Finish();
		}
	}

	public void OnEvent(float b) 
	{
        if (GameLogic.GetInstance().fte.ShouldStopMissions())
            return;
		
		m_progress += b;
		if(m_progress >= m_value)
		{
			Finish();
		}
	}
	
	/// <summary>
	/// True adds amount to progress. False resets progress, but only for non-persistent missions,
	/// so a streak must be reached without a false event.
	/// </summary>
	public void OnEvent(bool b, float amount)
	{
		if(b)
        {
			OnEvent(amount);
			return;
		}
        else
        {
			ResetMission();
		}
	}
	
	/// <summary>
	/// The reset overloads ignore their argument, so they fit events with different signatures.
	/// </summary>
	public void OnResetEvent()
	{
		ResetMission();
	}

	public void OnResetEvent(bool b)
	{
		ResetMission();
	}

	public void OnResetEvent(int b)
	{
		ResetMission();
	}
	
	
	/// <summary>
	/// Persistent missions keep their progress and are never zeroed here.
	/// </summary>
	public void ResetMission()
	{
		if(!isPersistent)
		{
			m_progress = 0;
		}
	}

	protected void RegisterEvents()
	{
		isActivated = true;
		EventServer.RegisterEvent(m_event, this);
	}

	protected void UnregisterEvents()
	{
		isActivated = false;
		EventServer.UnRegisterEvent(m_event, this);
	}

	protected void IPhoneAchievements()
	{
	}

	protected void AndroidAchievements()
	{
	}
    
    /// <summary>
    /// Calls m_parent.OnMissionComplete, so m_parent must be set before the mission can finish.
    /// </summary>
    protected void ObjetiveCompleted()
	{
		m_isCompleted = true;
		m_parent.OnMissionComplete (this);
	    
		// Only typed missions queue the popup, which shows the secondary text under the localized
		// title.
		if(!string.IsNullOrEmpty(m_missionType)) 
		{
			ModalViewGUIPrefabText completed = ModalViewGUIPrefabText.LoadModalView<MissionCompletedWindow>(2, new string[]{ GetSecondaryMissionText() }, new string[]{GetTitleText()});
			newUIManager.GetInstance().GetComponent<ModalQueue>().PushModal(completed);
		}
		EventServer.MissionCompleted();
	}

	public string GetGenericText()
	{
		if(string.IsNullOrEmpty(m_missionType))
		{
			// With textBefore ["A"], value 50, textAfter ["B"] and a non-persistent mission, the
			// result is the text for A, then 50, then the lowercased text for B and for
			// "InOneRun", joined by spaces.
			StringBuilder sb = new StringBuilder();
			
			for(int i = 0; i < m_textBefore.Count; i++)
			{
				sb.Append(LocalizationManager.GetInstance().GetText(m_textBefore[i]));
				sb.Append(" ");
			}

			sb.Append(value);

			for(int i = 0; i < m_textAfter.Count; i++)
			{
				sb.Append(" ");
				sb.Append(LocalizationManager.GetInstance().GetText(m_textAfter[i]).ToLower());
			}
				
			if(!isPersistent && value > 1)
			{
				sb.Append(" ");
				sb.Append(LocalizationManager.GetInstance().GetText("InOneRun").ToLower());
			}
			return sb.ToString();
		}
		
		return GetSecondaryMissionText();
	}
	
	public string GetSecondaryMissionText()
	{
		// The localized text is used as a format string, and value fills its {0} placeholder.
		return string.Format(GetMissionTextLocalized(),value);
	}

	private string GetMissionTextLocalized()
	{
		StringBuilder sb = new StringBuilder();
		
		// A value of exactly 1 uses the "<missionType>_one" key for singular wording.
		if (value == 1)
		{
			sb.Append(LocalizationManager.GetInstance().GetText(m_missionType + "_one"));
		}
		else
		{
			sb.Append(LocalizationManager.GetInstance().GetText(m_missionType));
		}
		// This trailing space is always added, even when no "InOneRun" text follows.
		sb.Append(" ");
			
		if(!isPersistent && value > 1)
		{
			sb.Append(LocalizationManager.GetInstance().GetText("InOneRun").ToLower());
		}
		
		return sb.ToString();
	}
	
	public string GetTitleText()
	{
		return LocalizationManager.GetInstance().GetText("MissionCompleted").ToUpper();
	}

	/// <summary>
	/// Completed missions goes to the bottom of the list. Incompleted are order by index
	/// </summary>
	public int CompareTo(GenericMission other)
	{
		// false sorts before true, so incomplete missions come first and ties are ordered by
		// index.
		int compStatus = isCompleted.CompareTo(other.isCompleted);
		if (compStatus != 0)
		{
			return compStatus;
		}

		return index.CompareTo(other.index);
	}

	#region Getters / Setters
	public float progress 
	{
		get
		{ 
			return m_progress; 
		}	
		
		set
		{
			// Only persistent missions accept an outside progress value; for other missions the
			// call only logs a warning.
			if(isPersistent)
			{
				m_progress = value; 
			}
			else
			{
				UnityEngine.Debug.LogWarning("Trying to set the value of a non persisten mission");
			}
		}
	}

	public int value
	{
		get
		{ 
			return m_value; 
		}	
	}

	public int index
	{
		get
		{ 
			return m_index; 
		}	
	}

	public string eventName
	{
		get
		{ 
			return m_event; 
		}	
	}

	public string resetEvent
	{
		set
		{ 
			m_resetEvent = value; 
		}	
		
		get
		{ 
			return m_resetEvent; 
		}	
	}

	public bool isPersistent
	{
		get
		{ 
			return m_isPersistent; 
		}	
	}

	public bool isCompleted
	{
		get
		{ 
			return m_isCompleted; 
		}
		
		set
		{ 
			m_isCompleted = value; 
		}
	}
	
	public Reward reward
	{
		get
		{ 
			return m_reward; 
		}
	}

	/// <summary>
	/// True only between RegisterEvents and UnregisterEvents.
	/// </summary>
	public bool isActivated
	{ 
		get; 
		private set; 
	}
	
	public string MissionType
	{
		get
		{ 
			return m_missionType; 
		}
	}

	public List<string> TextBefore
	{
		get
		{ 
			return m_textBefore; 
		}
	}
	
	public List<string> TextAfter
	{
		get
		{ 
			return m_textAfter; 
		}
	}
	
	public IMissionCompleted parent
	{
		get
		{
			return m_parent;
		}
		
		set
		{
			m_parent = value;
		}
	}
    private IMissionCompleted m_parent;

	public enum EventTypes 
	{
		JumpEvent,
		JumpMiddleLaneEvent,
		JumpLeftLaneEvent,
		JumpRightLaneEvent,
		DistanceWithoutJumpEvent,
		BeginSuperJumpEvent,
		BeginSuperJumpTrickEvent,
		
		GrindEvent,
		GrindDistanceEvent,

		CrouchEvent,
		DistanceWithoutDuckEvent,
	
		DistanceEvent,
		
		PowerupEvent,
		DistanceWithoutPowerUpEvent,
		
		ShieldEvent,
		SuperStartEvent,
		CoinMagnetEvent,
		CoinMultiplierEvent,
		MysteryBoxCollectedEvent,

		CoinCollectedEvent,
		DistanceWithoutCoinsEvent,
		
		BuffaloEvent,
		BuffaloCurrencyEvent,
		EagleEvent,
		EagleCurrencyEvent,
		WolfEvent,
		WolfCurrencyEvent,
		
		ReincarnateEvent,
		CrashEvent
	}
	#endregion
}
