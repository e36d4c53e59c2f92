/*
 * Plays looping background music through two AudioSources that cross-fade by blending two mixer
 * snapshots, and shapes it with mixer effects driven by game events. StartMusic alternates between
 * channel 0 and 1: the new channel gets the clip and snapshot weight 1, and the old channel is
 * stopped by a delayed coroutine. StartMusicNext queues a clip to start after the current clip's
 * length. ProcessFilter coroutines ramp exposed mixer parameters along a curve. DisableFilters
 * resets them and bumps a generation counter that ends any running ramp. StartMusic calls
 * StopAllCoroutines, so a new track also cancels queued tracks, pending stops and effect ramps.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
	public enum Music
	{
		IntroEagle,
		IntroDropIn,
		Game,
		Menu,
		DropIn,
		SpiritJump,
		SpiritOffer,
		SpiritFlyaway,
		HighScore
	}

	/// <summary>
	/// The single live manager, set in Awake and cleared in OnDestroy only by the object that set
	/// it.
	/// </summary>
	private static MusicManager m_instance;

	[SerializeField] private AudioMixer mixer;
	[SerializeField] private AudioClip[] musics;
	[SerializeField] private AnimationCurve jumpEffectCurve;
	[SerializeField] private AnimationCurve shieldEffectCurve;
	[SerializeField] private AnimationCurve superStartEffectCurve;
	/// <summary>
	/// The volume 0 ~ 1
	/// </summary>

	[SerializeField] float volume = 1f;
	/// <summary>
	/// The time needed to fade music between clips.
	/// </summary>

	[SerializeField] float fadeSeconds = 1f;

	/// <summary>
	/// Frequencies treated as filter off (22000) and on (300). They also serve as the endpoints of
	/// the low-pass ramp in EnableDoubleRampEffect.
	/// </summary>
	private static float lowPassDisabledValue = 22000f; // Max
	private static float lowPassEnabledValue = 300f;

	/// <summary>
	/// High-pass values treated as off (10) and on (1500). They also serve as the endpoints of the
	/// super-jump ramp.
	/// </summary>
	private static float highPassDisabledValue = 10f; // Min
	private static float highPassEnabledValue = 1500f;
	private AudioSource[] m_sources;
	private AudioMixerGroup[] m_groups;
	private AudioMixerSnapshot[] m_snapshots;

	/// <summary>
	/// Index into musics of the playing clip. A value of -1 means nothing has started yet.
	/// </summary>
	private int m_currentClip = -1;

	/// <summary>
	/// Channel holding the current clip. It is -1 until the first StartMusic, then toggles 0, 1, 0,
	/// and so on.
	/// </summary>
	private int m_currentChannel = -1;

	/// <summary>
	/// Incremented by every DisableFilters call. A ProcessFilter ramp stops once this no longer
	/// matches the value it captured.
	/// </summary>
	private int m_filterGeneration;

	public static MusicManager Instance {
		get {
			return m_instance;
		}
	}

	private bool musicSettingsEnabled {
		get {
			return SoundManager.GetInstance().isMusicEnabled();
		}
	}

	private float currentMusicLength {
		get {
			// Returns 0 before any music has started, so StartMusicNext then schedules its clip
			// after a zero-second wait.
			return (m_currentChannel < 0 || m_currentChannel >= m_sources.Length) ? 0 : m_sources[m_currentChannel].clip.length;
		}
	}

	#region Unity Events

	void Awake()
	{
		// The first instance survives scene loads and builds the sources. Any later copy destroys
		// its own GameObject.
		if (m_instance == null) {
			m_instance = this;
			DontDestroyOnLoad(gameObject);

			SetupAudio();
		}
		else {
			Destroy(gameObject);
		}
	}

	void Start()
	{
	}

	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
		}
	}

	void OnEnable()
	{
		EventServer.FTEIntroEvent += FTEIntroEvent;
		EventServer.FTEIntroReadyEvent += FTEIntroReadyEvent;
		EventServer.DropInEvent += DropInEvent;
		EventServer.SpiritJumpEvent += SpiritJumpEvent;
		EventServer.GiftToSpiritEvent += GiftToSpiritEvent;
		EventServer.DestroyShieldEvent += DestroyShieldEvent;
		EventServer.SuperStartEvent += SuperStartEvent;
	}

	void OnDisable()
	{
		EventServer.FTEIntroEvent -= FTEIntroEvent;
		EventServer.FTEIntroReadyEvent -= FTEIntroReadyEvent;
		EventServer.DropInEvent -= DropInEvent;
		EventServer.SpiritJumpEvent -= SpiritJumpEvent;
		EventServer.GiftToSpiritEvent -= GiftToSpiritEvent;
		EventServer.DestroyShieldEvent -= DestroyShieldEvent;
		EventServer.SuperStartEvent -= SuperStartEvent;
	}

	#endregion

	#region Methods

	void SetupAudio()
	{
		GameObject music = new GameObject("MusicSources");
		music.transform.SetParent(transform);

		m_snapshots = new AudioMixerSnapshot[2];
		// Snapshot order must match channel order, because StartMusic builds its weights array by
		// index.
		m_snapshots[0] = mixer.FindSnapshot("A");
		m_snapshots[1] = mixer.FindSnapshot("B");

		m_sources = new AudioSource[2];
		m_groups = new AudioMixerGroup[2];

		// Create two audio groups/sources for cross fading.
		for (int i = 0; i < 2; i++) {
			// Find audio group.
			AudioMixerGroup[] groups = mixer.FindMatchingGroups(i == 0 ? "/A" : "/B");

			// Store the group
			m_groups[i] = groups[0];

			// Add an audio source to the music game object and configure it.
			m_sources[i] = music.AddComponent<AudioSource>();
			m_sources[i].volume = volume;
			m_sources[i].playOnAwake = false;
		}
	}

	IEnumerator StopChannel(int channel, float delay)
	{
		yield return new WaitForSeconds(delay);

		m_sources[channel].Stop();
	}

	IEnumerator ScheduleMusic(Music clip, float delay)
	{
		yield return new WaitForSeconds(delay);

		Instance.StartMusic(clip);
	}

	/// <summary>
	/// Each frame the curve value at t/duration is used to lerp from min to max. For example, a
	/// curve value of 0.5 on LowPassFreq gives 22000 + (300 - 22000) * 0.5 = 11150. When the ramp
	/// completes, the DisableFilters call resets every effect parameter and bumps the generation,
	/// which also ends any other ramp still running.
	/// </summary>
	IEnumerator ProcessFilter(string param, float duration, AnimationCurve curve, float min = -20.0F, float max = 0.0F)
	{
		int generation = m_filterGeneration;
		float t = 0.0f;
		while (t < duration) {
			float prog = curve.Evaluate(t / duration);
			mixer.SetFloat(param, Mathf.Lerp(min, max, prog));
			t += Time.deltaTime;
			yield return null;
			// Checked after the yield, so a DisableFilters call made during the frame ends this
			// ramp before it writes again.
			if (generation != m_filterGeneration) {
				yield break;
			}
		}
		// Disable it at the end just in case.
		DisableFilters();
	}

	#endregion

	#region Public Interface

	/// <summary>
	/// Re-applies the music setting: plays the current channel if music is enabled, otherwise stops
	/// it.
	/// </summary>
	public void SettingsMenuToggle()
	{
		ResumeMusic();
	}

	/// <summary>
	/// Ramp up the specified clip with the default fade time.
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void FadeMusic(Music clip)
	{
		StartMusic(clip, fadeSeconds);
	}

	/// <summary>
	/// Schedule the specified clip considering the length of the current one.
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void StartMusicNext(Music clip)
	{
		StartCoroutine(ScheduleMusic(clip, currentMusicLength));
	}

	/// <summary>
	/// Play the specified clip with fading
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="fadeTime">fadeTime</param>
	public void StartMusic(Music clip, float fadeTime = 0)
	{
		// Make sure input is valid (within bounds)
		int index = (int)clip;
		// Only the upper bound is checked, so enum entries beyond the assigned clips are ignored.
		if (index >= musics.Length) {
			return;
		}
		// New music cancels the queued music and a channel's pending stop
		StopAllCoroutines();
		// Check if this music is already playing
		if (index == m_currentClip) {
			// Remove this line if we want the effect of one staying not fading and one fading in
			if (clip != Music.Menu) {
				// Restarts a repeated clip from the beginning. Menu is excluded and keeps its
				// position.
				m_sources[m_currentChannel].time = 0;
			}
			ResumeMusic();
			return; // nothing to do
		}
		// Get the other channel
		m_currentChannel = (m_currentChannel == 0) ? 1 : 0;


		// Change the audio clip on our new-found channel
		m_currentClip = index;
		m_sources[m_currentChannel].outputAudioMixerGroup = m_groups[m_currentChannel];
		m_sources[m_currentChannel].clip = musics[m_currentClip];
		m_sources[m_currentChannel].volume = volume;
		m_sources[m_currentChannel].loop = true;
		m_sources[m_currentChannel].time = 0;

		// Snapshot transitions
		float[] weights = { (m_currentChannel == 0) ? 1.0f : 0.0f, (m_currentChannel == 0) ? 0.0f : 1.0f };
		mixer.TransitionToSnapshots(m_snapshots, weights, fadeTime);
		// Prevent first time from starting the clip paused
		ResumeMusic();

		// Start a coroutine to mute the other
		// channel when finished.
		int other_channel = (m_currentChannel == 0) ? 1 : 0;
		// With fadeTime 0 the old channel stops after a zero-second wait. Otherwise it keeps
		// sounding until the snapshot fade ends.
		StartCoroutine(StopChannel(other_channel, fadeTime));
	}

	public void ResumeMusic()
	{
		// When music is enabled, this also clears every effect, so resuming ends running ramps.
		if (m_currentChannel >= 0) {
			if (musicSettingsEnabled) {
				if (!m_sources[m_currentChannel].isPlaying) {
					m_sources[m_currentChannel].Play();
				}

				DisableFilters();
			}
			else {
				if (m_sources[m_currentChannel].isPlaying) {
					m_sources[m_currentChannel].Stop();
				}
			}
		}
	}

	public void StopMusic()
	{
		if (m_currentChannel >= 0) {
			if (m_sources[m_currentChannel].isPlaying) {
				m_sources[m_currentChannel].Stop();
			}
		}
	}

	public void DisableFilters()
	{
		m_filterGeneration++;

		// A level of -80 dB treats PitchLevel and EchoLevel as silent. Dry mix 1 with wet mix 0
		// bypasses the flange.
		mixer.SetFloat("PitchLevel", -80f);
		mixer.SetFloat("LowPassFreq", lowPassDisabledValue);
		mixer.SetFloat("HighPassFreq", highPassDisabledValue);
		mixer.SetFloat("EchoLevel", -80f);
		mixer.SetFloat("FlangeDryMix", 1f);
		mixer.SetFloat("FlangeWetMix", 0f);
	}
	public void EnableLowPassFilter()
	{
		// Clearing first leaves this filter as the only active effect and stops any ramp in
		// progress.
		DisableFilters();
		mixer.SetFloat("LowPassFreq", lowPassEnabledValue);
	}
	public void EnableHighPassFilter()
	{
		DisableFilters();
		mixer.SetFloat("HighPassFreq", highPassEnabledValue);
	}
	public void EnableDoubleRampEffect(float duration)
	{
		mixer.SetFloat("Pitch", 0.98f);
		// Both ramps share one curve and duration, so the pitch level and the low-pass cutoff move
		// together.
		StartCoroutine(ProcessFilter("PitchLevel", duration, jumpEffectCurve, -20f, 0f));
		StartCoroutine(ProcessFilter("LowPassFreq", duration, jumpEffectCurve, lowPassDisabledValue, lowPassEnabledValue));
	}

	public void EnableSuperJumpEffect(float duration)
	{
		mixer.SetFloat("Pitch", 0.98f);
		StartCoroutine(ProcessFilter("PitchLevel", duration, jumpEffectCurve, -20f, 0f));
		StartCoroutine(ProcessFilter("HighPassFreq", duration, jumpEffectCurve, highPassDisabledValue, highPassEnabledValue));
	}

	#endregion

	#region Custom Event Actions

	void FTEIntroEvent()
	{
		StartMusic(Music.IntroEagle);
	}

	void FTEIntroReadyEvent()
	{
		StartMusic(Music.IntroDropIn);
		// StartMusic has already run its StopAllCoroutines, so this queued Game clip is not
		// cancelled. It waits the IntroDropIn clip's length.
		StartMusicNext(Music.Game);
	}

	void DropInEvent(bool active)
	{
		if (active) {
			StartMusic(Music.DropIn);
			StartMusicNext(Music.Game);
		}
	}

	void SpiritJumpEvent(StateGiftToSpirit.SpiritJumpPhase phase)
	{
		switch (phase) {
			case StateGiftToSpirit.SpiritJumpPhase.START_MUSIC:
				// The START_MUSIC phase stops the music rather than starting it and plays a
				// one-shot effect instead.
				Instance.StopMusic();
				AudioManager.Instance.PlayOne(AudioManager.Clip.SFX_SpiritBoom);
				break;
			case StateGiftToSpirit.SpiritJumpPhase.APPROCHING_GATE:
				Instance.StartMusic(Music.SpiritJump);
				Instance.StartMusicNext(Music.SpiritOffer);
				break;
		}
	}

	void GiftToSpiritEvent()
	{
		// Game is queued after SpiritFlyaway's length, because the channel has already switched to
		// the new clip.
		FadeMusic(Music.SpiritFlyaway);
		StartMusicNext(Music.Game);
	}

	void DestroyShieldEvent()
	{
		StartCoroutine(ProcessFilter("EchoLevel", 2f, shieldEffectCurve, -20f, 0f));
	}

	void SuperStartEvent(bool active)
	{
		if (active) {
			float seconds = 4.5f;
			mixer.SetFloat("Pitch", 1.1f);
			StartCoroutine(ProcessFilter("PitchLevel", seconds, superStartEffectCurve, -20f, 0f));
			StartCoroutine(ProcessFilter("FlangeDryMix", seconds, superStartEffectCurve, 1f, 0f));
			// Over 4.5 seconds the flange dry mix falls from 1 to 0 while the wet mix rises from 0
			// to 1, all following superStartEffectCurve.
			StartCoroutine(ProcessFilter("FlangeWetMix", seconds, superStartEffectCurve, 0f, 1));
		}
	}

	#endregion
}
