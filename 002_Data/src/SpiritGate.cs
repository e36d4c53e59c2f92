/*
 * Stages the scene shown while the chosen spirit receives the player's gift. On enable, it shows
 * only the spirit whose index matches the primary mission's animalSpirit and caches the Animators
 * of that spirit and its offering. It then subscribes to spirit events. Each SpiritJumpPhase
 * toggles props, starts DOTween motions or fires a trigger on the cached spirit Animator. The
 * crystal and offering events make those objects visible and play their animations.
 */
using DG.Tweening;
using QL;
using UnityEngine;

public class SpiritGate : MonoBehaviour
{
	public GameObject[] spirits;
	public GameObject[] offerings;
	public GameObject crystal;
	public GameObject lightRays;
	public GameObject clouds;
	public GameObject[] curtainClouds;
	public GameObject eagles;
	public SpiritGateMessageGenerator skateFont;
	public ParticleSystem cloudBurst;

	private Animator m_spiritAnimator;
	private Animator m_offeringAnimator;

	private MissionsHandler m_missionHandler;

	/// <summary>
	/// Looks up MissionsHandler on the GameLogic object on first use and caches it.
	/// </summary>
	private MissionsHandler m_MissionHandler {
		get {
			if (m_missionHandler == null) {
				m_missionHandler = GameLogic.GetInstance().GetComponent<MissionsHandler>();
			}
			return m_missionHandler;
		}
	}

	void HandleSpiritJumpEvent(StateGiftToSpirit.SpiritJumpPhase phase)
	{
		switch (phase) {
			case StateGiftToSpirit.SpiritJumpPhase.GOING_UP:
				EnableProps(lightRays, true);

				// Motion to lights
				foreach (Transform child in lightRays.transform)
					child.DOLocalMoveY(25, 5).From(true).SetEase(Ease.InOutSine);
				break;
			case StateGiftToSpirit.SpiritJumpPhase.ARRIVAL:
				OpenClouds();

				CameraAnimation.Instance.MenuIdle();
				m_spiritAnimator.SetTrigger("Arrival");

				break;
			case StateGiftToSpirit.SpiritJumpPhase.MESSAGE:
				skateFont.GenerateMessage();
				EnableProps(lightRays, false);
				break;
			case StateGiftToSpirit.SpiritJumpPhase.CRYSTAL:
				m_spiritAnimator.SetTrigger("Crystal");
				break;
			case StateGiftToSpirit.SpiritJumpPhase.CRYSTAL_RECEIVE:
				crystal.SetActive(false);
				break;
			case StateGiftToSpirit.SpiritJumpPhase.OFFERING:
				m_spiritAnimator.SetTrigger("Offering");
				break;
			case StateGiftToSpirit.SpiritJumpPhase.DROPPING_BACK_IN:
				CameraAnimation.Instance.Wave(false);

				EnableProps(clouds, true);
				EnableProps(eagles, true);

				foreach (Transform child in eagles.transform)
					child.DOLocalMoveZ(30, 5).From(true).SetEase(Ease.Linear);
				break;
		}
	}

	void Crystal()
	{
		crystal.SetActive(true);
		crystal.GetComponent<Animator>().Play("CrystalAnimation");

	}

	void Offering()
	{
		m_offeringAnimator.gameObject.SetActive(true);
		m_offeringAnimator.Play("SpiritOffering");
	}

	void OpenClouds()
	{
		for (int i = 0; i < curtainClouds.Length; i++) {
			GameObject gameObject = curtainClouds[i];
			// The curtain cloud at index 0 comes in from 5 units right and every other one from 5
			// units left. Because From() reverses the tween, each one ends at its current
			// position.
			Vector3 side = (i == 0) ? Vector3.right * 5 : Vector3.right * -5;
			Vector3 to = gameObject.transform.localPosition + side;

			gameObject.transform
				.DOLocalMove(to, 4.5f).From()
				.SetEase(Ease.InOutSine)
				.SetDelay(0.45f)
				.OnStart(() => {
					// Each cloud emits 15 particles when its tween starts after the 0.45 second
					// delay, so two clouds give 30.
					cloudBurst.Emit(15);
				});
		}
	}

	void EnableProps(GameObject container, bool isEnabled)
	{
		container.gameObject.SetActive(isEnabled);
	}

	void Start()
	{
		crystal.SetActive(false);
	}

	void OnEnable()
	{
		Initialize();
		EventServer.SpiritJumpEvent += HandleSpiritJumpEvent;
		EventServer.SpiritCrystalEvent += Crystal;
		EventServer.SpiritOfferingEvent += Offering;
	}

	void OnDisable()
	{
		EventServer.SpiritJumpEvent -= HandleSpiritJumpEvent;
		EventServer.SpiritCrystalEvent -= Crystal;
		EventServer.SpiritOfferingEvent -= Offering;
	}

	void Initialize()
	{
		PrimaryMission mission = m_MissionHandler.GetPrimaryMission();

		// Indexes offerings in parallel with spirits, so offerings needs at least as many entries.
		for (int i = 0; i < spirits.Length; i++) {
			bool isActiveForMision = IsAnimalActiveForMission(i, mission);
			spirits[i].SetActive(isActiveForMision);
			offerings[i].SetActive(false);

			// Caching requires the spirit to be active in the hierarchy. If no index matches, the
			// animators keep their previous values.
			if (spirits[i].activeInHierarchy) {
				m_spiritAnimator = spirits[i].GetComponent<Animator>();
				m_offeringAnimator = offerings[i].GetComponent<Animator>();
			}

		}
		EnableProps(lightRays, false);
		EnableProps(clouds, false);
		EnableProps(eagles, false);
	}

	 
	private bool IsAnimalActiveForMission(int animalIndex, PrimaryMission mission)
	{
		// Spirits are matched by comparing the array index with the enum's integer value.
		return animalIndex == (int)mission.animalSpirit;
	}
}
