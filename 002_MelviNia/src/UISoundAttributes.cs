/*
 * Plays UI clips by category through one AudioSource. The first instance to wake becomes Instance,
 * and later ones leave it unchanged.
 */
using System;
using UnityEngine;

public class UISoundAttributes : MonoBehaviour
{
	public UISoundElement[] sounds;

	public AudioSource soundSource;

	private static UISoundAttributes instance;

	public static UISoundAttributes Instance => instance;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void PlaySound(UISoundCategory cat)
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			// Every element with a matching category plays, so duplicates overlap.
			if (sounds[i].category == cat)
			{
				soundSource.PlayOneShot(sounds[i].audio);
			}
		}
	}
}
[Serializable]
public class UISoundElement
{
	public UISoundCategory category;

	public AudioClip audio;
}
