using UnityEngine;

/// <summary>
/// Match music: the looped background track, then the win or lose tune at the end.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class InGameMusic : MonoBehaviour
{
	public AudioClip bgMusic;

	public void PlayBgMusic()
	{
		Play(bgMusic, true);
	}

	/// <summary>
	/// Replaces whatever is playing, at the music volume of the settings.
	/// </summary>
	public void Play(AudioClip clip, bool loop)
	{
		audio.Stop();
		audio.clip = clip;
		audio.loop = loop;
		audio.volume = GlobalParams.Instance.MusicVol;
		if (clip != null)
		{
			audio.Play();
		}
	}
}
