// Stand-in for the Unity engine: audio (AudioClip, AudioSource, AudioMixer and snapshots), which keeps the values set on it and plays no sound.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>isPlaying is true from Play until the clip's length has passed on Time (or until Stop); blank clips have length 0.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip _clip;
		[SerializeField] private bool _mute;
		[SerializeField] private bool _loop;
		private float _playStart = -1f;
		private bool _paused;

		/// <summary>Clips passed to PlayOneShot, in order (not in Unity's API; for tests).</summary>
		public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>();

		public bool mute
		{
			get { return _mute; }
			set { _mute = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (_playStart < 0f || _paused || _clip == null) return false;
				return _loop ? _clip.length > 0f : Time.time - _playStart < _clip.length;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayedOneShots.Add(clip);
		}
	}

}

namespace UnityEngine.Audio
{
	/// <summary>Keeps its exposed float parameters; the current snapshot is the last one transitioned to.</summary>
	public class AudioMixer : Object
	{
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
