/*
 * Plays game sound through one persistent instance that listens to game events and turns them into
 * one-shot effects or looping sounds. One-shot effects go to a fixed ring of pooled AudioSources.
 * Each Loop value owns its own source, which starts disabled and is enabled on first play. Both
 * kinds are found by casting the enum to an index into the serialized clip arrays. The list of
 * playing loops is the shared state that pause, unpause and stop-all walk, and every public play
 * or stop call does nothing while sound is switched off.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Each value's integer indexes clips, so the inspector order of clips must match this
	/// declaration order, and a new value needs an entry at the same position.
	/// </summary>
	public enum Clip
	{
		SFX_MoveLeft,
		SFX_MoveRight,
		SFX_Duck,
		SFX_Jump,
		SFX_Land,
		SFX_Crash,
		SFX_Shatter,

		ANIMAL_Buffalo_Mount,
		ANIMAL_Eagle_Mount,
		ANIMAL_Eagle_WingFlap,

		COLLECTABLE_Currency,
		COLLECTABLE_CollectPowerUp,

		UI_Button1,
		UI_Button2,

		UI_MysteryBox_Spin,
		UI_MysteryBox_Open, 

		SFX_flip_ramp_landing,
		SFX_SpiritBoom,
	}

	/// <summary>
	/// Likewise indexes loopClips and sourcesLoop, so both must follow this order.
	/// </summary>
	public enum Loop
	{
		SFX_Forward,
		SFX_Grind,

		ANIMAL_Buffalo_Run_Loop,
		ANIMAL_Ride_Loop_1,
		ANIMAL_Ride_Loop_2,
		ANIMAL_Ride_Loop_3,

		POWERUP_Magnet,
		POWERUP_Shield,
	}

	[System.Serializable]
	public struct SoundClip
	{
		public AudioClip clip;
		[Range(0.0f, 1.0f)]
		public float volume;
		public float pitch { get{ return 1.0f; } set{} }
		public bool playFull;
	}

	private static AudioManager m_instance;
	public static AudioManager Instance { get { return m_instance; } }

	[SerializeField] private SoundClip[] clips;
	[SerializeField] private SoundClip[] loopClips;
	[SerializeField] private int maxSimultaneousSounds = 10;

	private AudioSource[] sourcesLoop;
	private AudioSource[] sourcesPool;
	/// <summary>
	/// One flag per pool slot, true while that slot's clip must not be cut off by a newer effect;
	/// GetFromPool checks it.
	/// </summary>
	private bool[] sourcesPlayFull;

	/// <summary>
	/// Ring cursor shared by all effects, advanced before each pick.
	/// </summary>
	private int poolIndex;

	int m_bgClipToChange;
	float m_startTime;

	/// <summary>
	/// Loops started through PlayLoop, walked by pause, unpause and stop-all.
	/// </summary>
	List<Loop> playingLoops = new List<Loop>();

	/// <summary>
	/// True while riding an animal, which silences lane-change effects.
	/// </summary>
	bool m_mounted = false;

	Loop[] animalRandomLoops;

	private bool m_isSoundOn { get { return SoundManager.GetInstance().isSoundsEnabled(); } }

	// Initialization
	void Awake()
	{
		// The first instance survives scene loads and builds the sources; any later copy destroys
		// itself, so only one set of sources exists.
		if(m_instance == null)
		{
			m_instance = this;
			DontDestroyOnLoad(gameObject);

			SetupAudio();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		// The three ride loops that PlayRandomAnimalLoop picks from and StopAllRandomAnimalLoops
		// filters by.
		animalRandomLoops = new Loop[]{ Loop.ANIMAL_Ride_Loop_1, Loop.ANIMAL_Ride_Loop_2, Loop.ANIMAL_Ride_Loop_3 };
	}

	void OnDestroy()
	{
		if(m_instance == this)
		{
			m_instance = null;
		}
	}

	void OnEnable()
	{
		EventServer.StartGameEvent += StartGameEvent;

		EventServer.MoveLeftEvent += MoveLeft;
		EventServer.MoveRightEvent += MoveRight;
		EventServer.GrindEvent += Grind;

		EventServer.AnimalMountStartEvent += AnimalMountStartEvent;
		EventServer.AnimalDismountStartEvent += AnimalDismountStartEvent;

		EventServer.CoinCollectedEvent += CoinCollected;
		EventServer.CoinMagnetEvent += CoinMagnetEvent;
		EventServer.MysteryBoxCollectedEvent += MysteryBoxCollectedEvent;
		EventServer.ShieldEvent += ShieldEvent;
		EventServer.DestroyShieldEvent += DestroyShieldEvent;
	}

	void OnDisable()
	{
		// Mirrors OnEnable so a disabled or destroyed manager stops receiving events.
		EventServer.StartGameEvent -= StartGameEvent;

		EventServer.MoveLeftEvent -= MoveLeft;
		EventServer.MoveRightEvent -= MoveRight;
		EventServer.GrindEvent -= Grind;

		EventServer.AnimalMountStartEvent -= AnimalMountStartEvent;
		EventServer.AnimalDismountStartEvent -= AnimalDismountStartEvent;

		EventServer.CoinCollectedEvent -= CoinCollected;
		EventServer.CoinMagnetEvent -= CoinMagnetEvent;
		EventServer.MysteryBoxCollectedEvent -= MysteryBoxCollectedEvent;
		EventServer.ShieldEvent -= ShieldEvent;
		EventServer.DestroyShieldEvent -= DestroyShieldEvent;
	}

	private void StartGameEvent()
	{
		// Clears any mount state left over from the previous run.
		m_mounted = false;
	}

	private void MoveLeft(bool active)
	{
		if(active && !m_mounted)
		{
			PlayOne(Clip.SFX_MoveLeft);
		}
	}

	private void MoveRight(bool active)
	{
		if(active && !m_mounted)
		{
			PlayOne(Clip.SFX_MoveRight);
		}
	}

	private void Grind(bool active)
	{
	}
		
	public void AnimalMountStartEvent(AnimalSpirit animalSpirit, EventServer.MountType mountType)
	{
		m_mounted = true;
	}

	public void AnimalDismountStartEvent(AnimalSpirit animalSpirit)
	{
		m_mounted = false;
	}
			
	private void CoinCollected(int coins)
	{
		PlayOne(Clip.COLLECTABLE_Currency);
	}

	private void CoinMagnetEvent(bool active)
	{
		if(active)
		{
			PlayLoop (Loop.POWERUP_Magnet);
		}
		else
		{
			StopLoop (Loop.POWERUP_Magnet);
		}
	}

	private void MysteryBoxCollectedEvent()
	{
		PlayOne(Clip.COLLECTABLE_CollectPowerUp);
	}

	private void ShieldEvent(bool active)
	{
		if(active)
		{
			PlayLoop (Loop.POWERUP_Shield);
		}
		else
		{
			StopLoop (Loop.POWERUP_Shield);
		}
	}

	private void DestroyShieldEvent()
	{
		PlayOne (Clip.SFX_Crash);
	}

	public AudioClip GetClip( Clip ofClip )
	{
		return clips[(int)ofClip].clip;
	}

	public AudioClip GetLoop( Loop ofClip )
	{
		return loopClips[(int)ofClip].clip;
	}

	public void PlayOne( Clip clip )
	{
		if(!m_isSoundOn)
			return;
		
		int index = (int)clip;
		// Settings are copied onto whatever slot GetFromPool returns, which replaces any effect
		// that slot was still playing unless it was marked playFull.
		int poolIndex = GetFromPool();

		sourcesPool[poolIndex].clip = clips[index].clip;
		sourcesPool[poolIndex].volume = clips[index].volume;
		sourcesPool[poolIndex].pitch = clips[index].pitch;
		sourcesPool[poolIndex].Play();

		// Once set, later GetFromPool calls skip this slot until its clip finishes.
		sourcesPlayFull[poolIndex] = clips[index].playFull;
	}

	public void Stop( Clip clip )
	{
		if(!m_isSoundOn)
			return;
		
		int index = (int)clip;
		foreach (AudioSource audioSource in sourcesPool) 
		{
			// Matches by clip asset, so every pooled source playing that clip is stopped, not only
			// the latest one.
			if(audioSource.clip == clips[index].clip && audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}
	}
	public void PauseAllLoops()
	{
		if(!m_isSoundOn)
			return;
		
		foreach (Loop item in playingLoops) 
		{
			PauseLoop(item);
		}
	}
	public void UnpauseAllLoops()
	{
		if(!m_isSoundOn)
			return;
		
		foreach (Loop item in playingLoops) 
		{
			UnpauseLoop(item);
		}
	}
	public void StopAllLoops()
	{
		if(!m_isSoundOn)
			return;
		
		if(playingLoops.Count > 0)
		{
			// The list is copied first because StopLoop removes items from playingLoops, and
			// changing a List while a foreach walks it throws.
			Loop[] items = new Loop[playingLoops.Count];
			playingLoops.CopyTo(items);
			foreach (Loop item in items) 
			{
				StopLoop(item);
			}
		}
	}
	public void StopAllRandomAnimalLoops()
	{
		if(!m_isSoundOn)
			return;
		
		if(playingLoops.Count > 0)
		{
			Loop[] items = new Loop[playingLoops.Count];
			playingLoops.CopyTo(items);
			foreach (Loop item in items) 
			{
				// Only the three ride loops are stopped; power-up loops keep playing.
				if(System.Array.IndexOf(animalRandomLoops, item) >= 0)
				{
					StopLoop(item);
				}
			}
		}
	}


	public void StopLoop( Loop clip )
	{
		if(!m_isSoundOn)
			return;
		
		int index = (int)clip;

		sourcesLoop[index].Stop();
		// Returns the source to the disabled state SetupAudio left it in; PlayLoop enables it
		// again.
		sourcesLoop[index].enabled = false;
		playingLoops.Remove(clip);
	}

	public void PlayLoop( Loop clip )
	{
		if(!m_isSoundOn)
			return;
		
		int index = (int)clip;

		if(!sourcesLoop[index].enabled)
		{
			sourcesLoop[index].enabled = true;
		}
		// A loop that is already playing is not restarted, so activating it again does not jump
		// back to the start.
		if(!sourcesLoop[index].isPlaying)
		{
			sourcesLoop[index].Play();
		}
		playingLoops.Add(clip);
	}

	public void PlayRandomAnimalLoop()
	{
		if(!m_isSoundOn)
			return;
		
		Loop loopToPlay = Loop.ANIMAL_Ride_Loop_1;
		// Draws again until it gets a ride loop that is not in playingLoops.
		do {
			loopToPlay = animalRandomLoops[Random.Range(0, animalRandomLoops.Length)];
		} while(playingLoops.IndexOf(loopToPlay) >= 0);

		// The position of the first running ride loop carries over to the new one. If loop 1 is at
		// 2.5 s and loop 3 is drawn, loop 1 stops and loop 3 starts at 2.5 s; with no ride loop
		// running, the new one starts at 0.
		float time = 0.0f;
		foreach (Loop loop in playingLoops) 
		{
			if(System.Array.IndexOf(animalRandomLoops, loop) >= 0)
			{
				time = sourcesLoop[(int)loop].time;
				break;
			}
		}
		StopAllRandomAnimalLoops();
		PlayLoop(loopToPlay);
		int index_toUse = (int)loopToPlay;
		sourcesLoop[index_toUse].time = time;
	}

	public void PlayButtonDefault() { PlayOne(Clip.UI_Button1); }

	public void PlayButtonDeny() { PlayOne(Clip.UI_Button2); }

	void SetupAudio()
	{
		GameObject sources = new GameObject("SFXSources");
		sources.transform.SetParent(this.transform);

		sourcesLoop = new AudioSource[loopClips.Length];
		// A non-positive maxSimultaneousSounds falls back to ten sources.
		sourcesPool = new AudioSource[maxSimultaneousSounds <= 0 ? 10 : maxSimultaneousSounds];
		sourcesPlayFull = new bool[sourcesPool.Length];

		int size = loopClips.Length;
		for(int i = 0; i < size; ++i)
		{
			// Volume 0 counts as unset and is raised to full, so setting a clip's volume to zero
			// cannot mute it.
			if(loopClips[i].volume == 0.0f)
			{
				loopClips[i].volume = 1.0f;
			}
			if(loopClips[i].pitch == 0.0f)
			{
				loopClips[i].pitch = 1.0f;
			}
			// All sources sit on one child object, so they follow the manager and are destroyed
			// with it.
			sourcesLoop[i] = sources.AddComponent<AudioSource>();
			sourcesLoop[i].volume = loopClips[i].volume;
			sourcesLoop[i].pitch = loopClips[i].pitch;
			sourcesLoop[i].playOnAwake = false;
			sourcesLoop[i].loop = true;
			sourcesLoop[i].clip = loopClips[i].clip;
			// Starts disabled; PlayLoop enables it on demand.
			sourcesLoop[i].enabled = false;
		}

		size = clips.Length;
		for(int i = 0; i < size; ++i)
		{
			if(clips[i].volume == 0.0f)
			{
				clips[i].volume = 1.0f;
			}
			if(clips[i].pitch == 0.0f)
			{
				clips[i].pitch = 1.0f;
			}
		}

		size = sourcesPool.Length;
		for(int i = 0; i < size; ++i)
		{
			sourcesPool[i] = sources.AddComponent<AudioSource>();
			sourcesPool[i].playOnAwake = false;
			sourcesPool[i].loop = false;
			sourcesPlayFull[i] = false;
		}
	}

	int GetFromPool()
	{
		// The cursor is pre-incremented, so with ten sources the first pick is slot 1, and slot 0
		// is reached on the tenth call (10 % 10 = 0). A slot still playing a playFull clip is
		// skipped by recursing to the next one.
		int newIndex = ++poolIndex % sourcesPool.Length;
		if(sourcesPlayFull[newIndex] && sourcesPool[newIndex].isPlaying)
		{
			return GetFromPool();
		}
		return newIndex;
	}

	void PauseLoop( Loop clip )
	{
		int index = (int)clip;
		// Only a playing source is paused, so a stopped loop is left as it is.
		if(sourcesLoop[index].isPlaying)
		{
			sourcesLoop[index].Pause();
		}
	}

	void UnpauseLoop( Loop clip )
	{
		int index = (int)clip;
		if(!sourcesLoop[index].isPlaying)
		{
			sourcesLoop[index].UnPause();
		}

	}
}
