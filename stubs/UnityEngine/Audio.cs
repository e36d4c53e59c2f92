// Stand-in for Unity's audio (AudioSource, AudioClip, and UnityEngine.Audio's AudioMixer, groups and snapshots),
// written for this game's headless build. No sound is made: a source keeps what it plays and whether it is playing,
// paused or stopped, its position running on the unscaled clock; a mixer keeps its exposed parameters.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// a placeholder clip has no samples, so it lasts no time
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] AudioMixerGroup m_Output;
		[NonSerialized] bool m_playing, m_paused;
		[NonSerialized] float m_position, m_since;     // position in the clip when last started or paused, and when that was

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool ignoreListenerPause { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }

		float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		float elapsed { get { return m_position + (m_playing && !m_paused ? (Time.unscaledTime - m_since) * m_Pitch : 0f); } }

		// a clip that doesn't loop stops at its end
		public bool isPlaying { get { return m_playing && !m_paused && m_Clip != null && (m_Loop || elapsed < length); } }
		public float time
		{
			get
			{
				float t = elapsed;
				if (length <= 0f)
					return 0f;
				return m_Loop ? t % length : Mathf.Min(t, length);
			}
			set { m_position = Mathf.Max(0f, value); m_since = Time.unscaledTime; }
		}

		// starts over, or while stopped from where time was set
		public void Play()
		{
			if (m_playing)
				m_position = 0f;
			m_playing = true;
			m_paused = false;
			m_since = Time.unscaledTime;
		}
		public void Stop()
		{
			m_playing = m_paused = false;
			m_position = 0f;
		}
		public void Pause()
		{
			if (!m_playing || m_paused)
				return;
			m_position = elapsed;
			m_paused = true;
		}
		public void UnPause()
		{
			if (!m_paused)
				return;
			m_paused = false;
			m_since = Time.unscaledTime;
		}
	}
}

namespace UnityEngine.Audio
{
	// a mixer asset: its snapshots and groups are made on first ask, as the asset would hold them
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_parameters = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> m_snapshots = new Dictionary<string, AudioMixerSnapshot>();
		readonly Dictionary<string, AudioMixerGroup> m_groups = new Dictionary<string, AudioMixerGroup>();

		public bool SetFloat(string name, float value) { m_parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_parameters.TryGetValue(name, out value); }

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot snapshot;
			if (!m_snapshots.TryGetValue(name, out snapshot))
				m_snapshots[name] = snapshot = new AudioMixerSnapshot { name = name };
			return snapshot;
		}
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			AudioMixerGroup group;
			if (!m_groups.TryGetValue(subPath, out group))
				m_groups[subPath] = group = new AudioMixerGroup { name = subPath.TrimStart('/') };
			return new[] { group };
		}
		// no mixing happens here: the blend is not kept
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
	}

	public class AudioMixerGroup : Object
	{
	}

	public class AudioMixerSnapshot : Object
	{
	}
}
