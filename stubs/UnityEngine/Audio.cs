// Part of the stand-in for the Unity engine (UnityEngine): audio keeps its state; no sound is played.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float spread { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip c) { }
	}

	public class AudioListener : Behaviour { }
}
