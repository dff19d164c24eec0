// Part of the stand-in for the Unity engine (UnityEngine): particle systems keep their state; nothing is simulated.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}
}
