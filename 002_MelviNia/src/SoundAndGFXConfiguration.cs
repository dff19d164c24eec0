using UnityEngine;

/// <summary>
/// Stores the sound and graphics options and applies them: the music volume to the sources of
/// InGameMusic, the effects volume to every other source of the scene, the quality level to the
/// renderer.
/// </summary>
public class SoundAndGFXConfiguration
{
	public void SetFxVolumen(float volume)
	{
		LocalStorage.SoundFxVolumen = volume;
		ApplyVolumes();
	}

	public void SetMusicVolumen(float volume)
	{
		LocalStorage.MusicVolumen = volume;
		ApplyVolumes();
	}

	public void SetGfxQualityLevel(int level)
	{
		LocalStorage.GfxQualityLevel = level;
		QualitySettings.SetQualityLevel(level);
	}

	private void ApplyVolumes()
	{
		foreach (AudioSource source in (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)))
		{
			bool isMusic = source.GetComponent(typeof(InGameMusic)) != null;
			source.volume = isMusic ? LocalStorage.MusicVolumen : LocalStorage.SoundFxVolumen;
		}
	}
}
