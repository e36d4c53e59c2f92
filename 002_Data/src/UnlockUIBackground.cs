/*
 * Shows an unlock reward when the scene is enabled. Only the reward object and text at rewardIndex
 * are shown. The UNLOCKED text then flies in, after which the wall is exploded and hidden, and the
 * text pulses in scale without end. Disabling kills the text tweens and restores the wall and the
 * text's position and scale for the next showing.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class UnlockUIBackground :
	UIBackgroundScene
{
	public static int rewardIndex;

	[SerializeField]
	private GameObject[] m_rewardObject;

	[SerializeField]
	private GameObject[] m_rewardText;

	[SerializeField]
	private MeshExploder m_wallExploder;

	[SerializeField]
	private Transform m_unlockedText;

	[SerializeField]
	private Animator[] m_itemAnimations;

	protected override void OnAwake()
	{
		// Only reward objects from index 6 onward have their child Animator slowed; objects
		// without one are skipped.
		for (int i = 6; i < m_rewardObject.Length; i++)
		{
			var animator = m_rewardObject[i].GetComponentInChildren<Animator>();
			if (animator != null)
			{
				animator.speed = 0.2f;
			}
		}

		for (int i = 0; i < m_itemAnimations.Length; i++)
		{
			m_itemAnimations[i].speed = 0.2f;
		}
	}

	public override void Enable(bool isEnabled)
	{
		base.Enable(isEnabled);

		if (isEnabled)
		{
			Explode();
		}
		else
		{
			m_wallExploder.gameObject.SetActive(true);
			m_unlockedText.DOKill ();
			// From() tweens end at the current position, so this rest pose is where the next
			// fly-in lands.
			m_unlockedText.localPosition = new Vector3(0, -2.52f, 2);
			m_unlockedText.localScale = Vector3.one;
		}
	}

	private void Explode()
	{
		for (int i = 0; i < m_rewardObject.Length; i++)
		{
			m_rewardObject[i].SetActive(rewardIndex == i);
		}

		for (int i = 0; i < m_rewardText.Length; i++)
		{
			m_rewardText[i].SetActive(rewardIndex == i);
		}

		// animate "UNLOCKED" text
		m_unlockedText.DOLocalMoveZ(5f, 0.75f).From().SetEase(Ease.InQuad).OnComplete(() =>
		{
			m_wallExploder.Explode(true);
			// hide this as well
			m_wallExploder.gameObject.SetActive(false);
		});

		// expanding text
		m_unlockedText.DOScale(Vector3.one * 1.15f, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetDelay(0.75f);
	}
}
