using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hosts a play mode (story or head-to-head) in its first tab and the boost step that follows it.
/// Only one of the two is shown at a time.
/// </summary>
public class PlayModeSectionBase : UISection {

	/// <summary>
	/// The boost content.
	/// </summary>
	public BoostsContent boostContent;

	/// <summary>
	/// The content base of the tab.
	/// </summary>
	private UISectionContentBase contentBase;

	/// <summary>
	/// The play mode object. Used to refactor the architecture between pvp and RuleTheCity
	/// </summary>
	private IPlayModeContent playModeObject;

	public override bool IsVisible {
		get {
			return base.IsVisible;
		}
		set {
			// Hiding the section also hides the boost panel, so the boost step is never still open
			// when the section is shown again.
			if (boostContent.IsVisible && !value)
			{
				boostContent.IsVisible = false;
			}
			base.IsVisible = value;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		boostContent.OnPlayButtonPressed += BoostSelected;
		boostContent.OnVisibilityChanged += BoostContentVisibilityChanged;
		// Only the first tab's content is used. Its component must implement IPlayModeContent, or
		// the cast below throws.
		this.contentBase = (UISectionContentBase)tabsInformation[0].contentObject.GetComponent<UISectionContentBase>();
		this.playModeObject = (IPlayModeContent) contentBase;
		this.playModeObject.OnContinueButtonPressed += OnContinueButtonPressed;
	}

	/// <summary>
	/// Call back when the content band pres continue.
	/// </summary>
	private void OnContinueButtonPressed() {
		// The boost list must be assigned before Load so the panel shows this mode's boosts.
		// Difficulty is read after the mode's continue handler has set it.
		this.boostContent.BoostsList = playModeObject.BoostsList;
		this.boostContent.Load();
		this.boostContent.matchInformation.Initialize(playModeObject.EnergyCost, playModeObject.Rewards, playModeObject.Difficulty);
	}

	/// <summary>
	/// Callback when back button is pressed
	/// return to rulethecity or close pvp section
	/// </summary>
	protected override void BackButtonPressed() {
		// Back first leaves the boost step and returns to the mode content. Only a second back
		// leaves the section.
		if (boostContent.IsVisible)
		{
			boostContent.matchInformation.Hide();
			boostContent.IsVisible = false;
		}
		else {
			base.BackButtonPressed();
		}
	}
	
	/// <summary>
	/// Boosts the selected.
	/// </summary>
	/// <param name='selectedBoosts'>
	/// Selected boosts.
	/// </param>
	private void BoostSelected(List<BoostInfo> selectedBoosts) {
		// Play presses are ignored while the section itself is hidden.
		if (IsVisible)
		{
			playModeObject.StartMatch(selectedBoosts);
		}
	}

	/// <summary>
	/// Boosts the content visibility changed.
	/// </summary>
	/// <param name='_isVisible'>
	/// If set to <c>true</c> is visible.
	/// </param>
	private void BoostContentVisibilityChanged(bool _isVisible) {
		if (IsVisible)
		{
			// The mode content is shown exactly when the boost panel is not, and only while the
			// section is visible.
			contentBase.IsVisible = !_isVisible;
		}
	}
}
