// Stand-in for the Unity engine: audio (AudioClip, AudioSource, AudioMixer and snapshots), which keeps the values set on it and plays no sound.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	/// <summary>isPlaying is true from Play until the clip's length has passed on Time (or until Stop); blank clips have length 0.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip _clip;
		[SerializeField] private float _volume = 1f;
		[SerializeField] private bool _mute;
		[SerializeField] private bool _loop;
		[SerializeField] private bool _playOnAwake = true;
		private float _playStart = -1f;
		private bool _paused;

		/// <summary>Clips passed to PlayOneShot, in order (not in Unity's API; for tests).</summary>
		public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>();

		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public bool mute
		{
			get { return _mute; }
			set { _mute = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public bool playOnAwake
		{
			get { return _playOnAwake; }
			set { _playOnAwake = value; }
		}

		public float pitch { get; set; } = 1f;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public float panStereo { get; set; }
		public bool ignoreListenerPause { get; set; }
		public float time
		{
			get { return isPlaying ? Time.time - _playStart : 0f; }
			set { }
		}

		public bool isPlaying
		{
			get
			{
				if (_playStart < 0f || _paused || _clip == null) return false;
				return _loop ? _clip.length > 0f : Time.time - _playStart < _clip.length;
			}
		}

		public void Play()
		{
			_playStart = Time.time;
			_paused = false;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayedOneShots.Add(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			PlayedOneShots.Add(clip);
		}

		public void Stop()
		{
			_playStart = -1f;
		}

		public void Pause()
		{
			_paused = true;
		}

		public void UnPause()
		{
			_paused = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

}

namespace UnityEngine.Audio
{
	/// <summary>Keeps its exposed float parameters; the current snapshot is the last one transitioned to.</summary>
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		private readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();

		/// <summary>The snapshot last transitioned to (not in Unity's API; for tests).</summary>
		public AudioMixerSnapshot CurrentSnapshot { get; internal set; }

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot s;
			if (!_snapshots.TryGetValue(name, out s))
			{
				s = new AudioMixerSnapshot(this, name);
				_snapshots[name] = s;
			}
			return s;
		}

		public bool SetFloat(string name, float value)
		{
			_floats[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return _floats.TryGetValue(name, out value);
		}

		public bool ClearFloat(string name)
		{
			return _floats.Remove(name);
		}

		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			if (snapshots != null && snapshots.Length > 0) CurrentSnapshot = snapshots[0];
		}
	}

	public class AudioMixerSnapshot : Object
	{
		internal AudioMixerSnapshot(AudioMixer mixer, string snapshotName)
		{
			audioMixer = mixer;
			name = snapshotName;
		}

		public AudioMixer audioMixer { get; private set; }

		public void TransitionTo(float timeToReach)
		{
			if (audioMixer != null) audioMixer.CurrentSnapshot = this;
		}
	}

}
