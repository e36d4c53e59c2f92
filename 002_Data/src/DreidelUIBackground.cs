/*
 * Runs the dreidel reward scene. Enable(true) hides the rewards and light shafts, resets the spin
 * and click count, and plays a camera move, a cave colour fade and a delayed shaft start. Each
 * DreidelClicked notification raises the spin speed in OnUpdate. The second click starts a shake
 * tween that ends in Explode, a third click cuts it short and explodes at once, and later clicks
 * are ignored. Explode shatters the mesh, hides the dreidel, raises DreidelExploded and shows only
 * the reward at the static rewardIndex.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DreidelUIBackground :
	UIBackgroundScene
{
	public const float SEQUENCE_TIME = 2f;

	public static Action DreidelExploded;

	public static int rewardIndex;

	public Color startColor;

	public Dreidel dreidel;

	public MeshRenderer[] caveMeshes;

	public ParticleSystem particles;

	public LightShaft[] lightShafts;

	[SerializeField]
	private GameObject[] m_rewardObject;

	private float m_dreidelClicks;

	public float shakeAngle { get; set; }

	public float yTorque { get; set; }

	private Vector3 m_initialDreidelPosition;

	private GameObject m_explosionMesh = null;

	

	private Transform m_dreidelTransform;

	private string m_tweenID = "DreidelExplodeTween";

	private const int MAX_CLICKS = Dreidel.MAX_CLICKS;

	protected override void OnAwake()
	{
		// caveMesh
		foreach (var cAM in caveMeshes)
		{
			cAM.material.color = startColor;	
		}

		Dreidel.DreidelClicked += HandleDreidelClicked;

		m_dreidelTransform = dreidel.transform;
		m_initialDreidelPosition = m_dreidelTransform.localPosition;
	}

	protected override void OnUpdate()
	{
		if (! dreidel.gameObject.activeInHierarchy)
		{
			return;
		}

		// Spin eases toward 5 to the power of the click count, giving 1, 5 and 25 degrees per
		// frame for 0, 1 and 2 clicks.
		yTorque = Mathf.Lerp(yTorque, Mathf.Pow(5, m_dreidelClicks), Time.deltaTime);
		m_dreidelTransform.Rotate(Vector3.up * yTorque);

		if (m_dreidelClicks >= MAX_CLICKS)
		{
			// shakeAngle rises to 720 and is read as radians, so the dreidel bobs about its start
			// position by at most 0.2/π, about 0.064 units.
			var s = Mathf.Sin(shakeAngle) / Mathf.PI;
			var offset = Vector3.up * 0.2f;

			var newPos = m_initialDreidelPosition + (offset * s);
			m_dreidelTransform.localPosition = newPos;
		}
	}

	public override void Enable(bool isEnabled)
	{
		base.Enable(isEnabled);

		if (isEnabled)
		{
			for (int i = 0; i < m_rewardObject.Length; i++)
			{
				m_rewardObject[i].SetActive(false);
			}

			foreach (var lS in lightShafts)
			{
				lS.gameObject.SetActive(false);
			}

			CameraAnimation.Instance.MenuIdle();

			yTorque = 1;
			m_dreidelClicks = 0;

			// caveMesh
			foreach (var cAM in caveMeshes)
			{
				cAM.material.color = startColor;	
			}

			var cT = cameraTarget.GetChild(0);

			var seq = DOTween.Sequence();
			seq.SetTarget(this);
			// Relative From: the camera target's child starts at its Z minus 9 and slides back to
			// its current Z over 2 s.
			seq.Append(cT.DOMoveZ(-9f, 2f).From(true).SetEase(Ease.OutQuad));
			seq.InsertCallback(1f, StartShafts);

			foreach (var cAM in caveMeshes)
			{
				seq.Insert(0, cAM.material.DOColor(Color.gray, 4));
			}

			seq.Play ();
		}
		else
		{
			if (m_explosionMesh != null)
			{
				Destroy(m_explosionMesh);
			}

			// Stops the intro sequence and the shake tween, since both are targeted at this.
			DOTween.Kill (this);
		}
	}

	private void StartShafts()
	{
		foreach (var lS in lightShafts)
		{
			lS.StartAnimation();
			lS.gameObject.SetActive(true);
		}
	}

	private void HandleDreidelClicked()
	{
		if (m_dreidelClicks > MAX_CLICKS)
		{
			return;
		}

		// set dreidelClicks to always be the right value
		if (m_dreidelClicks <= MAX_CLICKS)
		{
			m_dreidelClicks ++;
			particles.startSpeed = 3;
			particles.startLifetime = 1f;
			particles.Emit(10);
		}

		if (m_dreidelClicks == MAX_CLICKS)
		{
			AudioManager.Instance.PlayOne(AudioManager.Clip.UI_MysteryBox_Spin);
			// Shakes for 1.5 s and then explodes on its own; the id lets a third click find this
			// tween and kill it.
			DOTween.To(() => shakeAngle, x => shakeAngle = x, 720, 1.5f)
				.SetId(m_tweenID)
				.SetTarget(this)
				.SetEase(Ease.InQuad)
				.OnComplete(Explode);
		}
		else if (m_dreidelClicks > MAX_CLICKS)
		{
			// Killing the tween first keeps its OnComplete from calling Explode a second time.
			if (DOTween.IsTweening(m_tweenID))
			{
				DOTween.Kill(m_tweenID);
			}

			Explode ();
		}
	}

	private void Explode()
	{
		// send all the children to explode
		m_explosionMesh = dreidel.exploder.Explode (true);

		particles.Stop();
		particles.startSpeed = 5;
		particles.Emit(50);

		// Deactivating the dreidel stops the spin in OnUpdate until Dreidel reactivates itself on
		// a background-disable event.
		dreidel.gameObject.SetActive(false);

		AudioManager.Instance.Stop(AudioManager.Clip.UI_MysteryBox_Spin);
		AudioManager.Instance.PlayOne(AudioManager.Clip.UI_MysteryBox_Open);

		if (DreidelExploded != null) DreidelExploded();

		for (int i = 0; i < m_rewardObject.Length; i++)
		{
			m_rewardObject[i].SetActive(rewardIndex == i);
		}
	}

	void OnDestroy()
	{
		Dreidel.DreidelClicked -= HandleDreidelClicked;
		// this OnDestroy hides the base class's, which lets go of these
		EventServer.UIBackgroundChangeEvent -= HandleUIBackgroundChangeEvent;
		EventServer.UIBackgroundDisableEvent -= HandleUIBackgroundDisableEvent;
	}
}
