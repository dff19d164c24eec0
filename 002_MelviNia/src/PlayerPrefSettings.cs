/*
 * Holds a list of slow device generations behind a static Instance, which the first Awake sets. On
 * Start it copies the saved quality and volume settings into GlobalParams.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefSettings : MonoBehaviour
{
	public List<iPhoneGeneration> slowDevices = new List<iPhoneGeneration>() {
		iPhoneGeneration.iPhone,
		iPhoneGeneration.iPhone3G,
		iPhoneGeneration.iPhone3GS,
		iPhoneGeneration.iPodTouch1Gen,
		iPhoneGeneration.iPodTouch2Gen,
		iPhoneGeneration.iPodTouch3Gen,
		iPhoneGeneration.iPad1Gen,
		iPhoneGeneration.iPhone4,
		iPhoneGeneration.iPodTouch4Gen,
		iPhoneGeneration.iPad3Gen} ;

	public static PlayerPrefSettings Instance { get; private set; }

	public List<iPhoneGeneration> SlowDevices
	{
		get { return slowDevices; }
	}

	void Awake()
	{
		// Later copies leave Instance pointing at the first one.
		if(Instance == null)
		{
			Instance = this;
		}
	}

	void Start()
	{
		// A saved quality level always wins. Without one, non-iPhone platforms get level 1, and
		// iPhone keeps whatever level GlobalParams already has.
		if(PlayerPrefs.HasKey("QualitySettings"))
		{
			GlobalParams.Instance.GfxQualityLevel = LocalStorage.GfxQualityLevel;
		}
		else if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			GlobalParams.Instance.GfxQualityLevel = 1;
		}

		GlobalParams.Instance.SoundFXVol = LocalStorage.SoundFxVolumen;
		GlobalParams.Instance.MusicVol = LocalStorage.MusicVolumen;
	}
}
