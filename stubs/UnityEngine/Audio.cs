// Engine stand-in (UnityEngine.AudioSource, AudioClip, AudioListener): sources keep their settings and whether they play; nothing is heard.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; 0 for a placeholder clip (then it plays until stopped).</summary>
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float dopplerLevel = 1f;
		public bool ignoreListenerVolume;
		[NonSerialized] int state = -1;
		[NonSerialized] float startedAt;

		/// <summary>After Play, until Stop (or the end of a non-looping clip of known length); before any call, whether
		/// playOnAwake started it.</summary>
		public bool isPlaying
		{
			get
			{
				if (state < 0) return playOnAwake && clip != null && enabled && gameObject.activeInHierarchy;
				if (state != 1) return false;
				return loop || clip == null || clip.length <= 0f || Time.time - startedAt < clip.length / Mathf.Max(Mathf.Abs(pitch), 1e-3f);
			}
		}

		public float time { get { return state == 1 ? Time.time - startedAt : 0f; } }

		public void Play() { state = 1; startedAt = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { state = 0; }
		public void Pause() { state = 2; }
		/// <summary>Plays the clip over whatever plays: changes nothing that can be read back.</summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
