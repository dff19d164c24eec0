/*
 * Two sliders show and edit the music and sound-effect volumes held in GlobalParams; Initialize
 * defers loading the stored values until the next Update.
 */
using UnityEngine;

/// <summary>
/// Sound options.
/// This panel displays the default sound options updated with the GlobalParams informations
/// </summary>
public class SoundOptions : GameOptionsBase
{	
	public UISlider musicSlider;
	public UISlider soundFxSlider;
	
	private bool updateSliderValue;
	/// <summary>
	/// Stays false until the sliders are first loaded. Change callbacks before that, including
	/// those raised by setting the slider values, therefore do not write slider values over the
	/// stored volumes.
	/// </summary>
	private bool isInitialized;
	
	void Awake()
	{
		musicSlider.SetValueChangedDelegate(MusicValueChanged);
		soundFxSlider.SetValueChangedDelegate(SoundFxValueChanged);
	}
	
	void Update()
	{
		if(updateSliderValue)
		{
			updateSliderValue = false;
			UpdateSlidersValue();
		}
	}
	
	public override void Initialize ()
	{
		updateSliderValue = true;
	}
	
	void MusicValueChanged(IUIObject obj)
	{
		if(isInitialized)
		{
			GlobalParams.Instance.MusicVol		= musicSlider.Value;
		}
	}
	
	void SoundFxValueChanged(IUIObject obj)
	{
		if(isInitialized)
		{
			GlobalParams.Instance.SoundFXVol	= soundFxSlider.Value;
		}
	}
	
	void UpdateSlidersValue()
	{
		musicSlider.Value					= GlobalParams.Instance.MusicVol;
		soundFxSlider.Value					= GlobalParams.Instance.SoundFXVol;
		isInitialized						= true;
	}
}
