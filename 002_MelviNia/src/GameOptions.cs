/*
 * Pages through option sections in a pop-up. The next and back buttons move the UIPanelManager,
 * then RefreshElement initializes the listData entry at the current panel's index and copies its
 * label text and color to the shared header. Making the pop-up visible jumps straight to panel 0,
 * so listData positions must match panel indices.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameOptions : PopUpMessage {

	public UISSSButton nextButton;
	public UISSSButton backButton;

	public TalvaniaSpriteText label;
	public SimpleSprite labelColor;
	
	public List<GameOptionsBase> listData;
	private UIPanelManager manager;

	public override bool IsVisible {
		get { return base.IsVisible;}
		set {
			base.IsVisible = value;
			if (value) {
				SelectedIndex = 0;
			}
		}
	}

	private int SelectedIndex {
		set {
			manager.BringInImmediate(value);
			RefreshElement(value);
		}
	}

	
	protected override void Awake() {
		base.Awake();
		if (manager == null) {
			manager = GetComponent<UIPanelManager>();
		}
		nextButton.OnPressDelegate = NextElement;
		backButton.OnPressDelegate = PrevElement;
	}
	
	
	public void NextElement() {
		manager.MoveForward();
		int index = manager.CurrentPanel.index;
		// A skipped section is passed by calling again in the same direction, before any refresh.
		if (listData[index].ShouldSkipThisSectionOnChineseBuild) {
			NextElement();
			return;
		}
		RefreshElement(index);
	}
	
	
	public void PrevElement() {
		manager.MoveBack();
		int index = manager.CurrentPanel.index;
		if (listData[index].ShouldSkipThisSectionOnChineseBuild) {
			PrevElement();
			return;
		}
		RefreshElement(index);
	}
	
	private void RefreshElement(int index) {
		listData[index].Initialize();
		label.RefreshLocalizatedText(listData[index].label);
		labelColor.SetColor(listData[index].labelColor);
	}
	
	
}
