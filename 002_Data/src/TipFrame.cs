using UnityEngine;
using UnityEngine.UI;

public class TipFrame : SummaryScreenInfoPanel {

	private struct Tip {
		public bool valid;
		public string tip;

		public Tip(bool v, string t) {
			valid = v;
			tip = t;
		}
	}

	const int SHOWS_PER_TIP = 3;

	private Tip[] TIPS = new Tip[] {
		
		new Tip(true, "VISIT THE MISSION SCREEN TO COLLECT MISSION REWARDS"),

		new Tip(true, "TO LEVEL UP, YOU MUST RECEIVE WISDOM CRYSTALS FROM SPIRIT ANIMALS"),

		new Tip(true, "WHEN YOU LEVEL UP, YOU UNLOCK SPIRIT ANIMALS, NEW TERRAIN, AND REWARDS"),

		new Tip(true, "TO FIND A SPIRIT ANIMAL, FIRST PREPARE AN OFFERING (GROW GRASS FOR THE BUFFALO)"),

		new Tip(true, "CONNECT TO FACEBOOK TO SEE YOUR FRIENDS SCORES (AND GET A REWARD!)"),

		new Tip(true, "CONNECT TO FACEBOOK TO SAVE YOUR PROGRESS"),
		
		new Tip(true, "UNLOCK THE EAGLE BY REACHING LEVEL 4"),

		new Tip(true, "TO GET HIGHER SCORES, USE SHIELDS AT FAST MOMENTS"),
		new Tip(true, "CONNECT TO FACEBOOK FOR A SPECIAL REWARD")
	};


	public Text m_tipText;
	public GameObject m_detailsButton;
	public SettingsFacebookButton m_connectButton;

	private int m_currentTip = -1;

	GameDataManager m_gameDataManager {
		get { return GameLogic.GetInstance().GetComponent<GameDataManager>(); }
	}


	void Start ()
	{

	}

	void ValidateTips()
	{
		bool needConnected = !GameLogic.GetInstance().gameDataManager.GetSynched();
		TIPS[4].valid = needConnected;
		TIPS[5].valid = needConnected;

		TIPS[6].valid = GameLogic.GetInstance().ItemManager.GetCurrentCrystalLevel() < 4;

		TIPS[8].valid = needConnected;
	}


	public void ShowNext()
	{
		ValidateTips();

		// Always prioritise the reward tip if we just beat our high score
		if(GameLogic.GetInstance().playerInfo.justBeatHighScore && TIPS[4].valid)
		{
			m_currentTip = 4;
		}
		else
		{
			// Get the number of times a tip has been show
			int numTips = m_gameDataManager.GetNumberOfTipsShow();

			// Always show the next tip and set at least one so we don't loop round the same sequence every time
			do{
				numTips ++;
				m_currentTip = numTips % TIPS.Length;
			}
			while(TIPS[m_currentTip].valid == false);

			// Save it
			m_gameDataManager.SetNumberOfTipsShown(numTips);
		}

		// Set text
		m_tipText.text = TIPS[m_currentTip].tip;

		// Set button active according to current tip
		m_detailsButton.SetActive(m_currentTip == 4 || m_currentTip == 8);
		m_connectButton.gameObject.SetActive(m_currentTip == 5);
	}

	public bool CheckForShowableTips()
	{
		// Get amount of shows
		int totalShows = m_gameDataManager.GetNumberOfTipsShow();

		// If we've not shown the full set yet, allow tips
		if(totalShows < SHOWS_PER_TIP * TIPS.Length)
		{
			return true;
		}

		return false;
	}

	public void OnClickTip()
	{
		switch(m_currentTip)
		{
		case 5:
			if(!m_connectButton.isConnecting && !m_connectButton.isConnected)
			{
				m_connectButton.OnClick();
				AudioManager.Instance.PlayButtonDefault();
			}
			else
			{
				// If we're already checking, play deny noise
				AudioManager.Instance.PlayButtonDeny();
			}
			break;
		case 4:
		case 8:
			SocialRewardScreen socReward = newUIManager.GetInstance().OpenPanel<SocialRewardScreen>();
			socReward.DisplayConnectNotification();
			AudioManager.Instance.PlayButtonDefault();
			break;
		default:
			newUIManager.GetInstance().OpenPanel<MissionScreen>();
			AudioManager.Instance.PlayButtonDefault();
			break;
		}
	}
}
