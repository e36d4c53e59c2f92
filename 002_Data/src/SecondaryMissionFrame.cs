/*
 * Fills one secondary-mission panel from a GenericMission and plays its reward-claim sequence.
 * Initialize must run first: it caches every child Image and Text, picks the reward icon, may set
 * a mystery-box action, sets up progress and the completed state, and shows the model matching the
 * mission's event name. The collect button calls CollectReward, which runs ClaimEffects and the
 * stored action. ClaimEffects fades the cached graphics for half a second, then RemoveSelf
 * restores them and hands the index and mission to the mission screen to claim.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SecondaryMissionFrame : SummaryScreenInfoPanel
{

	public GameObject m_completedFrame;
	public Text m_mainText;
	public Image m_buyFlash;
	public GameObject m_completedSecondaryFrame;

	[SerializeField] private TextsAndImagePanel m_rewardPanel;

	[SerializeField] private Text m_rewardText;
	[SerializeField] private Text m_progressText;
	[SerializeField] private Image m_progressBar;

	[SerializeField] private GameObject[] m_models;

	private SparksUI m_sparksUI;

	private GameObject m_progressBarObject;

	private int m_index;

	private GenericMission m_mission;

	private Image[] m_images;
	private Text[] m_texts;

	public GenericMission mission
    {
        get
        {
            return m_mission;
        }
    }

	public void Initialize( int index, GenericMission gMission)
	{
		gameObject.SetActive( true );
		m_index = index;
		m_mission = gMission;
		RewardAction = null;

		// Cached once here so ClaimEffects and RemoveSelf fade and restore the same set of
		// graphics.
		m_images = GetComponentsInChildren<Image>();
		m_texts = GetComponentsInChildren<Text>();

		if (m_completedSecondaryFrame != null)
		{
			m_collectRewardButton = m_completedSecondaryFrame.GetComponent<Button>();
			m_collectRewardButtonImage = m_completedSecondaryFrame.GetComponent<Image>();
		}

		m_rewardPanel.UpgradeTextButton(gMission.reward.GetAmount());

		CoinReward coinRew = null;
		Type tempType = typeof(CoinReward);
		Type rewardType = gMission.reward.GetType();

		// Only the exact CoinReward type matches; any other type falls through to the checks
		// below.
		if(rewardType == tempType)
		{
			coinRew = Convert.ChangeType(gMission.reward, tempType) as CoinReward;
		}

		if(coinRew != null)
		{
			m_rewardPanel.UpgradeImageButton((int)((CoinReward)gMission.reward).GetType());
		}
		else if(rewardType == typeof(LifeForceReward))
		{
			m_rewardPanel.UpgradeImageButton(5);
		}
		else if (rewardType == typeof(ItemReward))
		{
			if(((ItemReward)gMission.reward).GetType() == ItemType.MYSTERYBOX)
			{
				m_rewardPanel.UpgradeImageButton(6);
				// Assigned only for mystery-box rewards; CollectReward runs it after the claim
				// effects start.
				RewardAction = delegate
				{
					SIInapPurchaseModule iapPurchaseModule = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
					int boxesOwned = iapPurchaseModule.GetBalance(GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX));
					// The box screen is queued only when the player holds at least one box.
					if(boxesOwned > 0)
					{
						ModalView mysteryBox = ModalViewGUIPrefab.LoadModalView<MysteryBoxScreen>(1);
						newUIManager.GetInstance().GetComponent<ModalQueue>().PushModal(mysteryBox);
					}
				};
			}
		}

		m_mainText.text = gMission.GetGenericText();

		// A bar is shown only for persistent missions with a target above 1, which also keeps
		// UpdateProgress from dividing by zero; e.g. progress 3 of value 10 shows "3 / 10" and
		// fills 0.3.
		if(gMission.isPersistent && gMission.value > 1)
		{
			UpdateProgress(gMission.progress, gMission.value);
		}
		else
		{
			HideProgressBar();
		}

		// Only a completed mission enables the collect button and its image, so the reward cannot
		// be claimed early.
		if (gMission.isCompleted)
		{
			m_rewardText.text = "COLLECT REWARD ";
			m_progressText.text = "COMPLETED!";
			m_progressText.gameObject.SetActive(true);
			m_completedFrame.SetActive(true);
			if (m_collectRewardButton != null)
			{
				m_collectRewardButton.enabled = true;
			}
			if (m_collectRewardButtonImage != null)
			{
				m_collectRewardButtonImage.enabled = true;
			}
		}
		else
		{
			m_rewardText.text = "REWARD: ";
			m_completedFrame.SetActive(false);
			if (m_collectRewardButton != null)
			{
				m_collectRewardButton.enabled = false;
			}
			if (m_collectRewardButtonImage != null)
			{
				m_collectRewardButtonImage.enabled = false;
			}
		}

		// The enum value whose name equals the mission's event name is used as the index into
		// m_models; an unmatched name leaves -1, so every model stays hidden.
		int selectedModel = -1;
		for (int i = 0; i < m_models.Length; i++)
		{
			if (m_models[i] != null)
			{
				m_models[i].SetActive(false);
			}
		}

		foreach (GenericMission.EventTypes evtType in Enum.GetValues(typeof(GenericMission.EventTypes)))
		{
			if (m_mission.eventName == evtType.ToString())
			{
				selectedModel = (int)evtType;
				break;
			}
		}

		if(selectedModel >= 0 && selectedModel < m_models.Length && m_models[selectedModel] != null)
		{
			m_models[selectedModel].SetActive(true);
		}
	}

	private System.Action RewardAction;

	public Button m_collectRewardButton;

	public Image m_collectRewardButtonImage;

	/// <summary>
	/// The mission is claimed only after the fade ends, when the delayed call reaches RemoveSelf.
	/// </summary>
	public void CollectReward()
	{
		ClaimEffects();

		if(RewardAction != null)
		{
			RewardAction();
		}

		AudioManager.Instance.PlayButtonDefault();
	}


	void Awake()
	{
		m_progressBarObject = m_progressBar.transform.parent.gameObject;
	}

	private void ClaimEffects()
	{
		RectTransform m_rectTransform = GetComponent<RectTransform>();

		// Loaded and instantiated once, then reused and reparented under this panel on later
		// claims.
		if( m_sparksUI == null )
		{
			m_sparksUI = ( Instantiate( Resources.Load("Prefabs/UISparkles") ) as GameObject ).GetComponent<SparksUI>();
		}
		m_sparksUI.gameObject.SetActive( true );
		m_sparksUI.m_area = m_rectTransform.rect.size;
		m_sparksUI.m_scaleRange = new Vector2( 10f, 50f );
		m_sparksUI.m_totalSparks = 100;
		m_sparksUI.transform.parent = transform;
		m_sparksUI.transform.localPosition = Vector3.zero;
		m_sparksUI.transform.localScale = 1f * Vector3.one;
		m_sparksUI.Initialize();
		m_sparksUI.Sparkle();

		foreach( GenericMission.EventTypes evtType in Enum.GetValues( typeof( GenericMission.EventTypes ) ) )
		{
			if( (int)evtType >= 0 && (int)evtType < m_models.Length && m_models[ (int)evtType ] != null )
			{
				m_models[ (int)evtType ].SetActive( false );
			}
		}

		// One duration drives both the fade and the delayed RemoveSelf, so the claim fires as the
		// graphics reach zero alpha.
		float time = 0.5f;

		foreach( Image m_image in m_images )
		{
			m_image.DOFade( 0f, time );
		}

		foreach( Text m_text in m_texts )
		{
			m_text.DOFade( 0f, time );
		}

		DOVirtual.DelayedCall( time, RemoveSelf );

		if( m_buyFlash != null )
		{
			m_buyFlash.rectTransform.sizeDelta = m_rectTransform.rect.size;
			m_buyFlash.gameObject.SetActive( true );
			m_buyFlash.color = new Color( 1f, 1f, 1f, 0.5f );
			m_buyFlash.DOFade( 0f, 0.5f ).OnComplete( () => { m_buyFlash.gameObject.SetActive( false ); });
		}
	}

	/// <summary>
	/// Alpha is restored at once, before the mission screen is told to claim this index and
	/// mission.
	/// </summary>
	private void RemoveSelf()
	{
		foreach( Image m_image in m_images )
		{
			m_image.DOFade( 1f, 0f );
		}

		foreach( Text m_text in m_texts )
		{
			m_text.DOFade( 1f, 0f );
		}

		m_sparksUI.gameObject.SetActive( false );

		newUIManager.GetInstance().GetmainUI().GetMenu<MissionScreen>().ClaimMissionReward( m_index, m_mission );
	}

	private void UpdateProgress(float progress, float total)
	{
		// N0 rounds to whole numbers with group separators, so progress 2.6 shows as 3.
		m_progressText.text = string.Format("{0:N0} / {1:N0}", progress, total);
		m_progressText.gameObject.SetActive(true);
		m_progressBarObject.SetActive(true);
		float percentage = progress / total;
		m_progressBar.fillAmount = percentage;
	}

	private void HideProgressBar()
	{
		m_progressText.gameObject.SetActive(false);
		m_progressBarObject.SetActive(false);
	}
}
