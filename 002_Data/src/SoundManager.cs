/*
 * Holds the music and sound on/off flags as a singleton where the first instance wins. It also
 * adds its own AudioSource, which keeps playing while the AudioListener is paused, and SetMusic
 * notifies MusicManager.
 */
using UnityEngine;

public class SoundManager : PSBehaviour {
	private static SoundManager instance = null;
	
	public static SoundManager GetInstance(){
		return instance;
	}

	private AudioSource m_audioSource;

	private bool m_music = true;
	public bool isMusicEnabled() {
		return m_music;
	}

	private bool m_sound = true;
	public bool isSoundsEnabled() {
		return m_sound;
	}

	public void SetMusic(bool music) {
		m_music = music;
		MusicManager.Instance.SettingsMenuToggle();
	}
	
	public void SetSounds(bool sound) {
		m_sound = sound;
	}
	
	private void Awake() {
		
		if (instance == null) {
			instance = this;
		} 
		m_audioSource = gameObject.AddComponent<AudioSource>();
	}

	private void Start() {
		m_audioSource.ignoreListenerPause = true;
	}
}
