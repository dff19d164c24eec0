using UnityEngine;

/// <summary>
/// A set of variations of one sound; each Play picks one at random. With no clips it plays nothing.
/// </summary>
[System.Serializable]
public class MultipleSound
{
	public AudioClip[] clips;

	public void Play(AudioSource source)
	{
		if (clips != null && clips.Length > 0)
		{
			source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
		}
	}
}
