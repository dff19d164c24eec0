/*
 * A tabbed menu section that swaps its content panel when a navigation bar button is chosen.
 * BarButtonSelected turns the bar's index into a tab entry, loads that entry's content, hides the
 * previous one and updates the title. Open shows the section and selects the preset tab after a
 * short delay.
 */
using UnityEngine;
using System;

[AddComponentMenu("Talvania/UI/Section")]
public class UISection : UISectionWrapperBase {

	protected UISectionContentBase selectedContent;
	public int preSelectedIndex;
	/// <summary>
	/// The current content is hidden on every visibility change, including when the section is
	/// shown.
	/// </summary>
	public override bool IsVisible {
		get {
			return base.IsVisible;
		}
		set {
			if (selectedContent) {
				selectedContent.IsVisible = false;
			}
			base.IsVisible = value;
		}
	}
	protected int SelectedIndex {
		get;
		private set;
	}
	/// <summary>
	/// Hides the outgoing content and calls Load on the incoming one; null is accepted and simply
	/// clears the selection.
	/// </summary>
	private UISectionContentBase SelectedContent {
		set {
			if (selectedContent) {
				selectedContent.IsVisible = false;
			}
			if (value){
				value.Load ();
			}
			selectedContent = value;
		}
	}
	public override void Open(){
		// A negative preSelectedIndex disables preselection. The check avoids queuing a second
		// delayed call.
		if (preSelectedIndex >= 0 && !IsInvoking (Helpers.NameOf(new Action(SetPreselectedTab)))) {
			Invoke(Helpers.NameOf(new Action(SetPreselectedTab)), 0.005F);
		}
		IsVisible = true;
	}
	private void SetPreselectedTab(){
		if(preSelectedIndex >= 0){
			SetSelectedTab(preSelectedIndex);
		}
	}
	protected override void BarButtonSelected(int idx){

		SelectedIndex = idx;

		base.BarButtonSelected (idx);

		// idx counts only the visible buttons; availableTabs maps it back to the tabsInformation
		// entry.
		var actualIdx = availableTabs[idx];

		var contentObject = tabsInformation[actualIdx].contentObject;

		UISectionContentBase content = null;

		if(contentObject){

			content = contentObject.GetComponent<UISectionContentBase>();

			Title = tabsInformation[actualIdx].buttonInformation.label;
		}
		SelectedContent = content;
	}
}
