/*
 * End-of-run wisdom crystal screen that shows progress toward the next crystal level as a pyramid
 * fill and announces a new crystal or a level up. Init finishes the run and measures the crystals
 * earned within the current level against that level's span. From menus it shows the fill and
 * closes on click. During play the fill starts one crystal lower, and clicks go to CloseMessage,
 * which animates the message away, raises the fill, then arms CloseScreen. m_onClick holds the
 * step the next click runs.
 */
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WisdomCrystalScreen : newMenuScript, IPanel
{
    [SerializeField]
    private CanvasGroup m_messageWindow = null;
    [SerializeField]
    private GameObject m_firstTimeWindow = null;
    [SerializeField]
    private Text m_title = null;
    [SerializeField]
    private Text m_topDescription = null;
    [SerializeField]
    private Text m_bottomDescription = null;
    [SerializeField]
    private Text m_crystalLevel = null;
    [SerializeField]
    private Transform m_crystal = null;

    /// <summary>
    /// Null while the close animation plays, so clicks during it do nothing.
    /// </summary>
    private System.Action m_onClick = null;
    private ItemManager m_itemManager = null;
    private ModalViewGUIPrefab m_modal = null;
    private PyramidLiquidAnimation m_pyramidLiquid = null;
    private int m_crystalsOnThisLevel = 0;
    private int m_crystalsForNextLevel = 0;
    
    private GameDataManager m_gameDataManager = null;
    private GameDataManager m_GameDataManager
    {
        get
        {
            if (m_gameDataManager == null)
            {
                m_gameDataManager = GameLogic.GetInstance().GetComponent<GameDataManager>();
            }
            return m_gameDataManager;
        }
    }


    public override void Init()
    {
        EventServer.UIBackgroundChange(UIBackgroundType.LEVEL_UP);
        base.Init();

        Initialize();
    }

    public override void Finish()
    {
        EventServer.UIBackgroundDisable(UIBackgroundType.LEVEL_UP);
        base.Finish();        
    }

    public void OnBackButton()
    {
        CloseScreen();
        AudioManager.Instance.PlayButtonDefault();
    }

    public void OnClick()
    {
        // After a first crystal, the first click only swaps the intro window for the message, with
        // no sound.
        if (m_firstTimeWindow.activeSelf)
        {
            m_firstTimeWindow.SetActive(false);
            m_messageWindow.gameObject.SetActive(true);
        }
        else if (m_onClick != null)
        {
            m_onClick();
            AudioManager.Instance.PlayButtonDefault();
        }
    }

    void Awake()
    {
        m_itemManager = GameLogic.GetInstance().GetComponent<ItemManager>();
        m_modal = GetComponent<ModalViewGUIPrefab>();
        m_pyramidLiquid = PyramidUIBackground.GetPyramidLiquid();
    }

    private void Initialize()
    {
        newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().Hide();

        MusicManager.Instance.StartMusic(MusicManager.Music.Menu, 0);

        m_itemManager.FinishRun();

        m_messageWindow.alpha = 1;
        m_crystal.localScale = Vector3.one;
        m_crystal.localPosition = Vector3.zero;
        
        int totalCrystals = m_GameDataManager.GetAmountCrystals();
        // Progress counts from the previous level's amount: with 7 in total, 5 for the previous
        // level and 10 for this one, the label reads 2/5.
        int startCrystals = m_itemManager.GetAmountOfCrystals(m_itemManager.GetCurrentCrystalLevel() - 1);
        int endCrystals = m_itemManager.GetAmountOfCrystals(m_itemManager.GetCurrentCrystalLevel());
        m_crystalsOnThisLevel = totalCrystals - startCrystals;
        m_crystalsForNextLevel = endCrystals - startCrystals;

        m_crystalLevel.text = string.Format("{0}/{1}", m_crystalsOnThisLevel, m_crystalsForNextLevel);

        if (GameLogic.GetInstance().gameState == GameLogic.GameState.MENUS)
        {
            m_firstTimeWindow.SetActive(false);
            m_messageWindow.gameObject.SetActive(false);

            // The cast comes before the division, so 2/5 gives a fill of 0.4.
            m_pyramidLiquid.InitFill((float)m_crystalsOnThisLevel / m_crystalsForNextLevel);
            m_onClick = CloseScreen;
        }
        else
        {
            // Starts one crystal lower, at 1/5 = 0.2, so CloseMessage can animate up to the real
            // value.
            m_pyramidLiquid.InitFill((m_crystalsOnThisLevel-1) / (float)m_crystalsForNextLevel);
            // Exactly one crystal in total shows the first-time window and hides the message until
            // the first click.
            m_firstTimeWindow.SetActive(totalCrystals == 1);
            m_messageWindow.gameObject.SetActive(totalCrystals > 1);

            if (m_itemManager.IsWaitingForCrystalReward())
            {
                LevelUp();
            }
            else
            {
                NewCrystal();
            }

            m_onClick = CloseMessage;

            SetSelectStartState("Continue");
        }
    }

    private void LevelUp()
    {
        // The level rises first, so the text shows the new level and the rewards of the level just
        // left.
        m_itemManager.WisdomCrystalLevelUp();

        m_title.text = "LEVEL UP!";
        m_topDescription.text = string.Format("You've reached level {0}.", m_itemManager.GetCurrentCrystalLevel());
        m_bottomDescription.text = string.Format("{0} UNLOCKED", GetRewardText(m_itemManager.GetCurrentCrystalLevel() - 1));

        GameLogic.GetInstance().forceEagleDropIn = true;
    }

    private void NewCrystal()
    {
        m_title.text = string.Format("LEVEL {0}", m_itemManager.GetCurrentCrystalLevel());
        // With 2 of 5 this asks for 3 more.
        m_topDescription.text = string.Format("You received a wisdom crystal.\nGet {0} more to reach the next level.", m_crystalsForNextLevel - m_crystalsOnThisLevel);
        m_bottomDescription.text = string.Format("Next level will unlock the {0}", GetRewardText(m_itemManager.GetCurrentCrystalLevel()));
    }

    private void CloseMessage()
    {
        m_onClick = null;
        // The fade and the crystal's shrink-and-rise run together for 0.5 s; the callback then
        // animates the fill and arms the close step.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(m_messageWindow.DOFade(0f, 0.5f));
        sequence.Join(m_crystal.DOScale(Vector3.zero, 0.5f));
        sequence.Join(m_crystal.DOLocalMoveY(50, 0.5f));
        sequence.AppendCallback(() =>
        {
            m_pyramidLiquid.AnimateFill((float)m_crystalsOnThisLevel / m_crystalsForNextLevel);
            m_crystalLevel.text = string.Format("{0}/{1}", m_crystalsOnThisLevel, m_crystalsForNextLevel);
            m_onClick = CloseScreen;
        });
        sequence.Play();
    }

    private void CloseScreen()
    {
        // Kills every active tween, not only this screen's, before hiding.
        DOTween.KillAll(false);
        Finish();
        m_modal.Hide();
    }

    private string GetRewardText(int level)
    {
        System.Collections.Generic.List<Reward> rewards = m_itemManager.GetRewardsForLevel(level);

        // Joins the names with commas and a final "and": three rewards give A,B and C, one gives
        // A, and none gives an empty string.
        string text = string.Empty;
        if (rewards.Count > 0)
        {
            text = string.Format("{0}{1}", text, GetRewardName(rewards[0]));
        }
        for( int i = 1; i < rewards.Count - 1; i++ )
        {
            text = string.Format("{0},{1}", text, GetRewardName(rewards[i]));
        }
        if (rewards.Count > 1)
        {
            text = string.Format("{0} and {1}", text, GetRewardName(rewards[rewards.Count - 1]));
        }

        return text;
    }

    private string GetRewardName(Reward reward)
    {
        // Exact type match, so subclasses fall through to null; the unlock cases return the
        // reward's type name.
        System.Type type = reward.GetType();

        if (typeof(ScoreMultiplierReward) == type)
        {
            return string.Format("SCORE MULTIPLIER x{0}", reward.GetAmount());
        }
        else if (typeof(UnlockedAnimalReward) == type)
        {
            return ((UnlockedAnimalReward)reward).GetType().ToString();
        }
        else if (typeof(UnlockedSegmentReward) == type)
        {
            return SplitCamelCase(((UnlockedSegmentReward)reward).GetType().ToString()).ToUpper().Replace('_', ' ');
        }
        else if (typeof(UnlockedPathReward) == type)
        {
            return ((UnlockedPathReward)reward).GetType().ToString();
        }

        return null;
    }

    private string SplitCamelCase(string s)
    {
        // With whitespace ignored, the pattern puts a space between words in camel case and
        // between letters and non-letters, so UnlockedSegmentReward becomes Unlocked Segment
        // Reward.
        Regex r = new Regex(@"(?<=[A-Z])(?=[A-Z][a-z]) | (?<=[^A-Z])(?=[A-Z]) | (?<=[A-Za-z])(?=[^A-Za-z])",
        RegexOptions.IgnorePatternWhitespace);
        return r.Replace(s, " ");
    }

    bool IPanel.IsActive()
    {
        return IsActive();
    }
}
