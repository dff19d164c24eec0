/*
 * Lets the player set the captain's height and build with two sliders. Each change is applied live
 * to the preview avatar, and the matching label is highlighted. SetupPreviewAvatar loads the
 * captain's saved values into the sliders and hooks their change delegates. Hiding the panel
 * writes the values back through MenuData only if they differ from the captain's.
 */
using UnityEngine;

public class LooksController : PanelInformation
{
	/// <summary>
	/// Percent steps per label: a height value of 0.4 gives round(40/20)=2, so heightLabels[2] is
	/// lit.
	/// </summary>
	const int HEIGHT_STEPS = 20;
	const int WEIGHT_STEPS = 25;

	public UISSSSlider heightSlider;
	public UISSSSlider weightSlider;

	public SpriteText heightTitleLabel;
	public SpriteText weightTitleLabel;
	
	public System.Collections.Generic.List<SpriteText> heightLabels;
	public System.Collections.Generic.List<SpriteText> weightLabels;

	public Color selectedBuiltSizeColor;
	public Color selectedHeightColor;
	public Color normalColor;

	/// <summary>
	/// -1 means no label is highlighted yet, so nothing needs resetting.
	/// </summary>
	private int lastHeightIndex = -1;
	private int lastWeightIndex = -1;

	public bool HasSizeDataChanged
	{
		get { return heightSlider.Value != MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Size.Height || weightSlider.Value != MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Size.Size; }
	}

	/// <summary>
	/// Changes are saved before the base setter hides the panel.
	/// </summary>
	public override bool IsVisible
	{
		set 
		{ 
			if(!value)
			{
				OnExit ();
			}
			base.IsVisible = value; 
		}
		get { return base.IsVisible; }
	}

	public override void Load()
	{
		IsVisible = true;
		Initialize ();
	}

	public override void Initialize()
	{
		base.Initialize ();

		MetricHelpers.TrackPageView("Build");
	}

	private void OnExit()
	{
		if (HasSizeDataChanged)
		{
			MainMenuManager.Instance.MenuData.UpdateLooksOnCaptain (heightSlider.Value, weightSlider.Value);
		}
	}

	/// <summary>
	/// Resets the label lit last, then lights the one for the current value; the index must fall
	/// within heightLabels.
	/// </summary>
	private void SetHeightColor()
	{
		int index = Mathf.RoundToInt((heightSlider.Value * 100f) / HEIGHT_STEPS);

		if (lastHeightIndex != -1)
		{
			heightLabels[lastHeightIndex].SetColor(normalColor);
		}

		heightLabels[index].SetColor (selectedHeightColor);

		lastHeightIndex = index;
	}

	/// <summary>
	/// Same scheme with steps of 25: a value of 0.5 gives round(50/25)=2.
	/// </summary>
	private void SetWeightColor()
	{
		int index = Mathf.RoundToInt((weightSlider.Value * 100) / WEIGHT_STEPS);
		
		if (lastWeightIndex != -1)
		{
			weightLabels[lastWeightIndex].SetColor(normalColor);
		}
		
		weightLabels[index].SetColor (selectedBuiltSizeColor);

		lastWeightIndex = index;
	}

	private void SetInitialData()
	{
		heightSlider.defaultValue = MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Size.Height;
		heightSlider.Value = heightSlider.defaultValue;

		weightSlider.defaultValue = MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Size.Size;
		weightSlider.Value = weightSlider.defaultValue;

		heightSlider.SetValueChangedDelegate(HeightControl);
		weightSlider.SetValueChangedDelegate(SizeControl);

		SetHeightColor ();
		SetWeightColor ();
	}

	private void HeightControl(IUIObject obj)
	{
		if (MainMenuManager.Instance.Avatars.Preview != null)
		{
			AvatarFactory.SetHeight(MainMenuManager.Instance.Avatars.Preview.gameObject, heightSlider.Value);
		}

		SetHeightColor ();
	}

	private void SizeControl(IUIObject obj)
	{
		if (MainMenuManager.Instance.Avatars.Preview != null)
		{
			AvatarFactory.SetWeight(MainMenuManager.Instance.Avatars.Preview.gameObject, weightSlider.Value, false);
		}

		SetWeightColor ();
	}

	protected override void SetupAvatars()
	{
		base.SetupAvatars();
		RefreshPreviewAvatar();
	}
	
	/// <summary>
	/// Keeps the player camera's height at distance 3.25, then reloads the slider values each time
	/// the preview is set up.
	/// </summary>
	protected override void SetupPreviewAvatar()
	{
		MainMenuManager.Instance.Avatars.Preview.SetupForSection(MainMenuManager.Instance.MenuData.captainPosition);
		float positionY = MainMenuCameraManager.Instance.myPlayerCameraData.position.y;
		MainMenuCameraManager.Instance.SetCustomCameraPosition(positionY, 3.25f);
			SetInitialData ();
	}
}
