/*
 * Character selection screen for the first-run flow. It shows 3D characters and lets the player
 * move between them with swipes or arrows, then pick one by submit or by tapping it. Init wires
 * the swipe events, the UI camera and the 3DGUI layer mask, then calls SelectLeft once to lay out
 * the characters from the clamped index. UpdateUI tweens the selected character to its active
 * scale and position and the others to inactive ones. ChooseCharacter runs only once and hands
 * control to the drop-in panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChooseCharacterScreen : newMenuScript
{
	private int m_characterIndex;

	private CharacterType m_characterType;

	private bool m_characterChosen;

	private Camera m_UICamera;

	private int m_layerMask;

	public ChooseCharacterInput input;

	public Text m_characterName;

	public Vector3 characterActiveScale;

	public Vector3 characterInactiveScale;

	public CharacterScreenInfo[] m_characters;

	public Button[] m_arrowButtons;

	public override void Init()
	{
		base.Init();
		// The input's left swipe advances to the next character and its right swipe goes back.
		input.SwipeLeft += SelectRight;
		input.SwipeRight += SelectLeft;
		m_UICamera = newUIManager.GetInstance().GetComponent<Canvas>().worldCamera;
		// Builds a bitmask with only the 3DGUI layer's bit set, so the tap raycast ignores every
		// other layer.
		m_layerMask = 1 << LayerMask.NameToLayer("3DGUI");
		SelectLeft();
		IsMenuExitApp = true;
	}

	public override void Finish()
	{
		base.Finish();
		input.SwipeLeft -= SelectRight;
		input.SwipeRight -= SelectLeft;
		input.Tap -= CheckTap;
	}

	public override void OnSwipeLeft()
	{
		if (SelectEnabled)
		{
			SelectLeft();
		}
	}

	public override void OnSwipeRight()
	{
		if (SelectEnabled)
		{
			SelectRight();
		}
	}

	public override void OnSubmitPressed()
	{
		if (SelectEnabled)
		{
			ChooseCharacter();
		}
	}

	public void SelectLeft()
	{
		// The index is clamped rather than wrapped, so pressing left at 0 stays at 0 but still
		// redraws.
		m_characterIndex--;
		if (m_characterIndex < 0)
		{
			m_characterIndex = 0;
		}
		UpdateUI();
	}

	public void SelectRight()
	{
		m_characterIndex++;
		if (m_characterIndex > m_characters.Length - 1)
		{
			m_characterIndex = m_characters.Length - 1;
		}
		UpdateUI();
	}

	public void CheckTap(Gesture gesture)
	{
		// Taps are handled only while SelectEnabled is false. The tap's start point is placed on
		// the camera's near plane and a ray is cast along world forward; only a hit on the
		// selected character's transform chooses it.
		if (!SelectEnabled)
		{
			Vector3 vector = gesture.start;
			vector.z = m_UICamera.nearClipPlane;
			Vector3 origin = m_UICamera.ScreenToWorldPoint(vector);
			Ray ray = new Ray(origin, Vector3.forward);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, m_layerMask) && hitInfo.transform == m_characters[m_characterIndex].characterTransform)
			{
				ChooseCharacter();
			}
		}
	}

	private void UpdateUI()
	{
		// Killing every running tween stops the previous selection's tweens from fighting the new
		// ones.
		DOTween.KillAll(false);
		for (int i = 0; i < m_characters.Length; i++)
		{
			Transform characterTransform = m_characters[i].characterTransform;
			Collider component = characterTransform.GetComponent<Collider>();
			if (m_characterIndex == i)
			{
				// Only the selected character's collider stays enabled, so only it can be hit by
				// the tap ray.
				component.enabled = true;
				DOTween.To(() => characterTransform.localScale, delegate(Vector3 x)
				{
					characterTransform.localScale = x;
				}, characterActiveScale, 0.5f).SetEase(Ease.InSine).SetDelay(0.1f)
					.OnComplete(delegate
					{
						// The tap handler is attached only after the selected character has
						// finished growing, which blocks taps during the transition.
						input.Tap += CheckTap;
					});
				DOTween.To(() => characterTransform.localPosition, delegate(Vector3 x)
				{
					characterTransform.localPosition = x;
				}, m_characters[i].activePosition, 0.5f).SetEase(Ease.InSine).SetDelay(0.1f);
			}
			else
			{
				// Removing a handler that isn't attached does nothing, so unselected characters
				// can detach the tap handler safely.
				input.Tap -= CheckTap;
				component.enabled = false;
				DOTween.To(() => characterTransform.localScale, delegate(Vector3 x)
				{
					characterTransform.localScale = x;
				}, characterInactiveScale, 0.3f).SetEase(Ease.OutQuad);
				DOTween.To(() => characterTransform.localPosition, delegate(Vector3 x)
				{
					characterTransform.localPosition = x;
				}, m_characters[i].inactivePostion, 0.3f).SetEase(Ease.OutQuad);
			}
		}
		CharacterScreenInfo characterScreenInfo = m_characters[m_characterIndex];
		m_characterName.text = characterScreenInfo.characterName;
		m_characterType = characterScreenInfo.characterType;
		Button button = m_arrowButtons[0];
		Button button2 = m_arrowButtons[1];
		// Each arrow is disabled at its end of the list, matching the clamping in SelectLeft and
		// SelectRight.
		if (m_characterIndex == 0)
		{
			button.interactable = false;
		}
		else
		{
			button.interactable = true;
		}
		if (m_characterIndex == m_characters.Length - 1)
		{
			button2.interactable = false;
		}
		else
		{
			button2.interactable = true;
		}
	}

	public void ChooseCharacter()
	{
		// The flag blocks a second choice from a repeated tap or submit.
		if (!m_characterChosen)
		{
			m_characterChosen = true;
			GameLogic.GetInstance().playerInfo.ChangeCharacter(m_characterType);
			string characterID = GlobalFunctions.ConvertCharacterTypeToCharacterID(CharacterType.SKATEBOARD_DEFAULT);
			GameLogic.GetInstance().playerInfo.ChangeSkateboard(CharacterType.SKATEBOARD_DEFAULT);
			GameLogic.GetInstance().fte.CompleteStep(FTEStep.CharacterSelection);
			// Finish runs before the UI handover, which detaches the swipe and tap handlers so no
			// further input reaches this screen.
			Finish();
			EventServer.FTEIntro();
			newUIManager.GetInstance().DisableBackground();
			newUIManager.GetInstance().ClearPanelHistory();
			newUIManager.GetInstance().GetmainUI().Finish();
			newUIManager.GetInstance().GetmainUI().GetMenu<EagleDropInPanel>()
				.Init();
			AudioManager.Instance.PlayButtonDefault();
		}
	}
}
