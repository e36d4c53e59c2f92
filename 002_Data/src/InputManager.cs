/*
 * Reads the player's input on the GameLogic object (GameLogic enables it once start-up is done).
 * It receives TouchGestures' gestures, and UISelectGraph's presses (the arrow keys, Space and Return,
 * or a game controller) and Escape stand for swipes, a tap or submit, the menu button and the back
 * button. During a run the swipes move the player (PlayerInfo.Swipe*), and the moves the player
 * asked for while another one was under way are played once it is over; elsewhere the swipes,
 * submit and menu go to the menus through newUIManager. Taps are counted into runs of quick taps
 * (a double tap raises the shield), which GameLogic.SetTap receives; ResetTapCount starts the count
 * again. The back button goes to the modal on top, else to the panel on top.
 */
using UnityEngine;

[RequireComponent(typeof(UISelectGraph))]
public class InputManager : TouchReceiver {

	// Longest pause, in seconds, between two taps of one run of taps.
	public float multiTapTime = 0.3f;

	private int m_tapCount;
	private float m_lastTapTime = float.NegativeInfinity;
	private UISelectGraph m_selectGraph;

	void Start() {
		GetComponent<TouchGestures>().AddReceiver(this);
		m_selectGraph = GetComponent<UISelectGraph>();
	}

	public void ResetTapCount() {
		m_tapCount = 0;
		m_lastTapTime = float.NegativeInfinity;
	}

	public override void OnGesture(Gesture gesture) {
		if(gesture.type == GestureType.Swipe) {
			Swipe(gesture.direction);
		} else if(gesture.type == GestureType.Tap) {
			Tap();
		}
	}

	void Update() {
		if(m_selectGraph.LeftPressed()) {
			Swipe(new Vector2(-1.0f, 0.0f));
		}
		if(m_selectGraph.RightPressed()) {
			Swipe(new Vector2(1.0f, 0.0f));
		}
		if(m_selectGraph.UpPressed()) {
			Swipe(new Vector2(0.0f, 1.0f));
		}
		if(m_selectGraph.DownPressed()) {
			Swipe(new Vector2(0.0f, -1.0f));
		}
		if(m_selectGraph.SelectPressed()) {
			if(IsPlaying()) {
				Tap();
			} else {
				newUIManager.GetInstance().SubmitPressed();
			}
		}
		if(m_selectGraph.MenuPressed()) {
			newUIManager.GetInstance().MenuPressed();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			BackButton();
		}

		if(IsPlaying()) {
			PlayCachedMoves();
		}
	}

	#region Swipes
	private void Swipe(Vector2 direction) {
		if(IsPlaying()) {
			PlayerInfo playerInfo = GameLogic.GetInstance().playerInfo;
			Swipe(direction, () => playerInfo.SwipeLeft(), () => playerInfo.SwipeRight(), () => playerInfo.SwipeUp(), () => playerInfo.SwipeDown());
		} else {
			newUIManager uiManager = newUIManager.GetInstance();
			Swipe(direction, uiManager.SwipeLeft, uiManager.SwipeRight, uiManager.SwipeUp, uiManager.SwipeDown);
		}
	}

	/// <summary>
	/// Calls the move of the swipe's main axis and sign.
	/// </summary>
	private static void Swipe(Vector2 direction, System.Action left, System.Action right, System.Action up, System.Action down) {
		if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) {
			if(direction.x < 0.0f) {
				left();
			} else {
				right();
			}
		} else {
			if(direction.y > 0.0f) {
				up();
			} else {
				down();
			}
		}
	}

	/// <summary>
	/// A move asked for while the same move (or a fall, for a jump) was under way is played as
	/// soon as it can be.
	/// </summary>
	private void PlayCachedMoves() {
		GameLogic gameLogic = GameLogic.GetInstance();
		PlayerInfo playerInfo = gameLogic.playerInfo;
		StateMachine stateMachine = gameLogic.stateMachine;
		bool isGrounded = stateMachine.HasState(typeof(StateGrounded));

		if(playerInfo.HasACachedLeft && !stateMachine.HasState(typeof(StateMovingLeft))) {
			playerInfo.SwipeLeft(true);
		}
		if(playerInfo.HasACachedRight && !stateMachine.HasState(typeof(StateMovingRight))) {
			playerInfo.SwipeRight(true);
		}
		if(playerInfo.HasACachedJump && isGrounded) {
			playerInfo.SwipeUp(true);
		}
		if(playerInfo.HasACachedCrouch && isGrounded && !stateMachine.HasState(typeof(StateCrouching))) {
			playerInfo.SwipeDown(true);
		}
	}
	#endregion

	#region Taps and buttons
	private void Tap() {
		float now = Time.unscaledTime;
		if(now - m_lastTapTime > multiTapTime) {
			m_tapCount = 0;
		}
		m_tapCount++;
		m_lastTapTime = now;
		GameLogic.GetInstance().SetTap(m_tapCount);
	}

	private void BackButton() {
		newUIManager uiManager = newUIManager.GetInstance();
		ModalView topModal = uiManager.GetComponent<ModalQueue>().GetTopModal();
		IPanel panel = topModal != null ? topModal.GetComponent<IPanel>() : GetTopPanel(uiManager);
		if(panel != null) {
			panel.OnBackButton();
		}
	}

	/// <summary>
	/// The last panel opened, else the run's HUD during a run, else the main screen.
	/// </summary>
	private IPanel GetTopPanel(newUIManager uiManager) {
		System.Type panelType = uiManager.GetTopMostPanelType();
		if(panelType != null) {
			foreach(newMenuScript panel in uiManager.GetmainUI().m_panels) {
				if(panel != null && panel.GetType() == panelType) {
					return panel as IPanel;
				}
			}
			return null;
		}
		GameLogic.GameState gameState = GameLogic.GetInstance().gameState;
		if(gameState == GameLogic.GameState.GAME || gameState == GameLogic.GameState.PAUSE) {
			return uiManager.GetIngameUI().GetMenu<HUDScreen>();
		}
		return uiManager.GetmainUI().GetMenu<MainScreen>();
	}
	#endregion

	private bool IsPlaying() {
		GameLogic gameLogic = GameLogic.GetInstance();
		return gameLogic.gameState == GameLogic.GameState.GAME && gameLogic.stateMachine != null;
	}
}
