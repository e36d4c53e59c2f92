/*
 * Runs a full-screen, splash-style panel during the eagle drop-in animation. Init subscribes to
 * the animation phase event, each phase shows or hides text or animates the button, and a press
 * starts the game and calls Finish, which unsubscribes. With no crystals, a message appears and
 * the button pulses for a tap. With crystals, a level message appears and HoverStart starts the
 * game by itself, at most once per 60 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class EagleDropInPanel : newMenuScript, IPanel
{
	public Button button;		// The entirety of the screen, acts as a button like a splash screen
	public Text message;
	public Text message2;

	private float m_LastAutoEnterTime;

	private LocalizationManager locManager {
		get { return LocalizationManager.GetInstance ();}
	}

	public override void Init ()
	{
		base.Init();

		// The button starts near zero scale so the HoverStart tween can grow it into view.
		button.transform.localScale = Vector3.one * 0.001f;
		// Starts off hidden
		message.gameObject.SetActive(false);

		EventServer.EagleDropInAnimationEvent += HandleEagleDropInAnimationEvent;
		// A negative value means no auto-start has happened yet, which lets the first HoverStart
		// through.
		m_LastAutoEnterTime = -1;
	}

	private void HandleEagleDropInAnimationEvent(EventServer.EagleDropInPhase animationPhase)
	{
		int numCrystals = GameLogic.GetInstance ().GetComponent<GameDataManager> ().GetAmountCrystals ();

		if (numCrystals == 0) {
			switch (animationPhase) {
			case EventServer.EagleDropInPhase.DismountStart:    
				string tmpText = "What happens\nwhen you let go of everything\nand set your heart free?";
				DisplayMessage (tmpText, message);    
				break;
			case EventServer.EagleDropInPhase.DismountSwitch:
				DismissMessage (message);
				break;
			case EventServer.EagleDropInPhase.HoverStart:			
				Sequence s = DOTween.Sequence();
				// The button grows to full size over half a second, then pulses between full and
				// 0.8 scale for 20 one-second yoyo loops, about 20 seconds in all.
				s.Append( DOTween.To(() => button.transform.localScale, x=> button.transform.localScale = x, Vector3.one, 0.5f ) .SetEase(Ease.OutQuad) );
				s.Append( DOTween.To(() => button.transform.localScale, x=> button.transform.localScale = x, Vector3.one*0.8f, 1f ) .SetEase(Ease.InOutSine).SetLoops(20, LoopType.Yoyo) );			
				s.Play();			
				break;
			}
		} else if (numCrystals > 0) {
			switch (animationPhase) {
			case EventServer.EagleDropInPhase.DismountStart:  
				// Set the level message to what the new level is AFTER touchdown
				int nextLevel = GameLogic.GetInstance().GetComponent<ItemManager>().GetCurrentCrystalLevel();
				string tmp2 = string.Format("BEGIN LEVEL {0}", nextLevel);
				
				DisplayMessage(tmp2, message2);				
				break;
			case EventServer.EagleDropInPhase.DismountSwitch:
				DismissMessage(message2);
				break;
			case EventServer.EagleDropInPhase.HoverStart:
				// Start game if 60 seconds have passed
				if ((m_LastAutoEnterTime < 0) || (Time.time - m_LastAutoEnterTime) > 60.0f) {	
					m_LastAutoEnterTime = Time.time;
					OnButtonPress();
				}
				break;
			}
		}
	}


	public void OnButtonPress()
	{
		// This kills every running DOTween tween, not only this panel's, before the game starts.
		DOTween.KillAll(false); // Stop animations

		// Start game, also triggers FTE game begin
		GameLogic.GetInstance().StartGame( MapType.WARRIOR );

		EventServer.FTEIntroReady ();

		Finish();
	}

	public void OnGUI()
	{
		// Re-selects the button on each GUI pass while it is visible and selection is enabled.
		if( SelectEnabled == true)
		{
			if ( button.gameObject.activeSelf )
				SelectState("Button");
		}
	}


	public override void Finish ()
	{
		base.Finish();
		
		// Removing the handler here means later animation phases no longer reach this panel.
		EventServer.EagleDropInAnimationEvent -= HandleEagleDropInAnimationEvent;
	}

	public void OnBackButton()
	{
		
	}

	public void DisplayMessage( string msg, Text textfield )
	{
		// A null or empty message leaves the field's text and visibility unchanged.
		if( String.IsNullOrEmpty( msg ) == true )
		{
			return;
		}

		textfield.text = msg;

		if(textfield.gameObject.activeSelf == false)
		{
			textfield.gameObject.SetActive(true);
		}
	}

	void DismissMessage( Text textfield )
	{
		textfield.gameObject.SetActive( false );
	}


	#region IPanel implementation

	bool IPanel.IsActive()
	{
		return IsActive();
	}


	#endregion
}
