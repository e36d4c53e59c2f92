using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/**
	This class is responsible for the count down window before
	resuming the action when pausing the game
 */
public class CountDownWindow : newMenuScript
{
    public int m_initialTime;
    public CountDownFilled	m_countDown;			// Reference to count down timer

	public override void Init ()
	{
		base.Init ();
		
		Initialize();
	}

	public override void Finish ()
	{
		base.Finish ();
	}

	/**
	 * Triggered by OnFinish of the CountDownFilled, it will restart
	 * the game logic and finish the window
	 */
	public void OnContinueGame()
	{
        SISocialManager.Instance.IncrementAchievement(SocialAchievements.Reincarnate1,1);
        var hub = newUIManager.GetInstance().GetIngameUI().GetMenu<HUDScreen>();
		hub.ActivePause();
        hub.ChangeBoosterState(true);
        GameLogic.GetInstance().ResumeGame();
		Finish();
	}
	
	/**
	 * The setup of this window, we send the time
	 */
	void Initialize()
	{
		m_countDown.Initialize(m_initialTime);
	}
}
