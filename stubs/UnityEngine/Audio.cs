// Engine stand-in (UnityEngine.AudioSource, AudioClip, AudioListener): sources keep their settings; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float dopplerLevel = 1f;
		public bool ignoreListenerVolume;

		/// <summary>Nothing is heard, and no caller asks whether it plays.</summary>
		public void Play() { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
