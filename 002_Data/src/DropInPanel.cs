/*
 * Map picker on the main screen. It tracks the selected map, cycles it left or right with
 * wraparound, and refreshes three views from it: start button state, artwork and balance, and best
 * distance. Only WARRIOR gets a start action; HEART and VISION show a coming-soon title and clear
 * the action. UpgradePanel resets the selection to WARRIOR.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DropInPanel : MonoBehaviour
{
    /// <summary>
    /// m_mapFrame, m_currencies and m_colors are indexed by the MapType value, so each needs an
    /// entry for every map.
    /// </summary>
    public Sprite[] m_mapFrame;
    public Sprite[] m_currencies;
    public Color[] m_colors;

    public MainScreen m_mainHub;

    public Image m_dropInButton;
    [SerializeField]
    private Text m_dropInTitle;
    [SerializeField]
    private Text m_comingSoonTitle;
    public Image m_currencyImage;
    public Image m_mapImage;
    public Text m_currentCurrencies;
	public Text m_name;
	public Text m_path;
	public Text m_highscore;

    private MapType m_currentMap;

    /// <summary>
    /// Null for maps that cannot be started yet; OnStartGame then does nothing.
    /// </summary>
    private System.Action m_startAction;

    private GameDataManager gameDataManager
    {
        get
        {
            return GameLogic.GetInstance().gameDataManager;
        }
    }

    public void OnStartGame()
    {
        if (m_startAction != null)
        {
            m_startAction();
			// The button sound only plays when music is off.
			if (!SoundManager.GetInstance().isMusicEnabled())
			{
				AudioManager.Instance.PlayButtonDefault();
			}
        }
    }

    public void OnChangeMap(bool goRight)
    {
        // Right from VISION wraps to WARRIOR and left from 0 wraps to VISION; the other moves step
        // the enum by one.
        if(goRight){
            if (m_currentMap == MapType.VISION)
            {
                m_currentMap = (MapType)MapType.WARRIOR;
            }
            else
            {
                m_currentMap++;
            }
        }else{
            if (m_currentMap == 0)
            {
                m_currentMap = (MapType)MapType.VISION;
            }
            else
            {
                m_currentMap--;
            }
        }

        UpdateDropIn();
        UpgradeVisual();
		UpdateHighscore();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void UpgradePanel()
    {
         m_currentMap = MapType.WARRIOR;
         UpdateDropIn();
         UpgradeVisual();
		 UpdateHighscore();
    }

    public MapType getCurrentMap()
    {
        return m_currentMap;
    }

    private void OnEnable()
    {
        // Refreshes the visuals when a starter sale is bought, since that can change the shown
        // balance.
        EventServer.BuyStarterSaleEvent += UpgradeVisual;
    }

    private void OnDisable()
    {
        EventServer.BuyStarterSaleEvent -= UpgradeVisual;
    }

    private void UpgradeVisual()
    {
		SIInapPurchaseModule siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        m_mapImage.sprite = m_mapFrame[(int)m_currentMap];
        m_currencyImage.sprite = m_currencies[(int)m_currentMap];

		// The balance shown is that of the currency tied to the selected map.
		string currencyId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(GlobalFunctions.ConvertMapTypeToCurrencyType(m_currentMap));
		m_currentCurrencies.text = siinap.GetBalance(currencyId).ToString();

		m_name.text = LocalizationManager.GetInstance().GetText(((MapType)m_currentMap).ToString()).ToUpper();
		m_name.color = m_colors[(int)m_currentMap];
		// The path label uses the map colour at half alpha.
		Color tempColor = m_colors[(int)m_currentMap];
		tempColor.a = 0.5f;
		m_path.color = tempColor;
    }

    private void UpdateDropIn()
    {
        switch (m_currentMap)
        {
            case MapType.WARRIOR:

                    m_dropInTitle.gameObject.SetActive(true);
                    m_comingSoonTitle.gameObject.SetActive(false);

                    m_startAction = m_mainHub.OnStartGame;
                    break;

            case MapType.HEART:
            case MapType.VISION:

                    m_dropInTitle.gameObject.SetActive(false);
                    m_comingSoonTitle.gameObject.SetActive(true);

                    m_startAction = null;          
                    break;

            // Other values keep the previous titles and start action.
            default:
                    break;
        }

            // Pulsating animation 
            if (!DOTween.IsTweening(m_dropInButton.transform))
                m_dropInButton.transform.DOScale(1.1f, 0.7f).SetEase(Ease.InOutSine).SetLoops(int.MaxValue, LoopType.Yoyo);

            // Pulsating animation 
            if (!DOTween.IsTweening(m_dropInButton))
                m_dropInButton.DOFade(0.8f, 0.7f).SetEase(Ease.InOutSine).SetLoops(int.MaxValue, LoopType.Yoyo); 
    }

    private void OnComingSoon()
    {
        MessageNotifyScreen.CreateMessage("COMING SOON", "This path is not available yet", null, null, null, null).Show();
    }
	
	/// <summary>
	/// Example: a best distance of 4200 is shown as "4,200" in an English culture.
	/// </summary>
	private void UpdateHighscore()
	{
		int distance = gameDataManager.GetBestDistanceForPath(m_currentMap);
		m_highscore.text = string.Format(LocalizationManager.GetInstance().culture, "{0:#,0}", distance);
	}

    void Start()
    {
        // Start sets the start action without checking the map; UpdateDropIn overrides it on any
        // later refresh.
        m_startAction = m_mainHub.OnStartGame;

		UpdateHighscore();
    }
}
