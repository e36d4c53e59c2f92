/*
 * Shows the final score after a run. Init turns off the game world and hides the in-game HUD, then
 * animates the score label from zero up to the player's score over about one second while the
 * high-score music plays. Finish turns the high-score background off, and the menu button closes
 * the screen through Finish and the modal's Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HighScoreScreen : newMenuScript
{
    [SerializeField]
    private Text m_highScore;

    /// <summary>
    /// Length in seconds of the count-up animation; CountUpScore uses it to scale elapsed time into
    /// a share of the score.
    /// </summary>
    private const float CURRENCY_COUNT_UP_TIME = 1.0f;
    /// <summary>
    /// The player's score, captured once in Initialize. The coroutine counts toward this value.
    /// </summary>
    private int m_totalScore;

    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init ()
    {
        base.Init ();
        Initialize();
        EventServer.UIBackgroundChange(UIBackgroundType.HIGH_SCORE);
        SetSelectStartState("Button");
    }

    /// <summary>
    /// Finish this instance.
    /// </summary>
    public override void Finish ()
    {	
        EventServer.UIBackgroundDisable(UIBackgroundType.HIGH_SCORE);
        base.Finish ();

    }
	 
    /// <summary>
    /// Initalize the screen.
    /// </summary>
    private void Initialize()
    {
        GameLogic.GetInstance().DisableGameWorld();
        newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>().Hide();
        // The score is read before the coroutine starts, so the animation targets the value at the
        // moment the screen opened.
        m_totalScore = GameLogic.GetInstance().playerInfo.score;

        StartCoroutine(CountUpScore());

        // play audio
        MusicManager.Instance.StartMusic(MusicManager.Music.HighScore, 0f);
    }

    /// <summary>
    /// Raises the menu pressed event.
    /// </summary>
    public override void OnMenuPressed()
    {
        Finish ();
        GetComponent<ModalViewGUIPrefab>().Hide();
    }

    IEnumerator CountUpScore()
    {
        int currentDisplay = 0;
        float timeCompleted = 0f;

        // If the score is zero or negative, the loop never runs and the final assignment below
        // shows the value at once.
        while (currentDisplay < m_totalScore)
        {
            timeCompleted += UnityEngine.Time.deltaTime;
            // Linear progress: with a total of 5000 and frames of 0.25 s, the label shows 1250,
            // 2500, 3750, then 5000. The frame that ends the loop can push the computed value past
            // the total.
            currentDisplay = (int)((timeCompleted/CURRENCY_COUNT_UP_TIME) * m_totalScore);
            m_highScore.text = currentDisplay.ToString("N0");
            yield return null;
        }

        // Sets the exact total after the loop, replacing any value that went past it. "N0" adds
        // digit grouping and drops decimals.
        m_highScore.text = m_totalScore.ToString("N0");
    }
}
