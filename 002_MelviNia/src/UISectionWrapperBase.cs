/*
 * Shared base for menu sections. Awake builds an optional header (back button and title) and an
 * optional navigation bar from prefabs. It filters the tab list, fills the bar with the remaining
 * tabs and connects the back and tab callbacks. Update turns Escape into a back press unless an
 * alert, an active loader or an open popup takes it first. Subclasses implement Open and react to
 * tab changes by overriding BarButtonSelected.
 */
using UnityEngine;
using MelviNia.Config;
using System;
using System.Collections.Generic;

public abstract class UISectionWrapperBase : MonoBehaviour {

	public System.Action<bool> OnInitializeCompleted;
	public System.Action<bool> OnVisibilityChanged;
	public System.Action OnBackButtonPressed;
	public GameObject headerPrefab;
	public GameObject navigationBarPrefab;
	public List<SectionTabInformation> tabsInformation;
	protected UINavigationBar navigationBar;
	private TalvaniaSpriteText titleLabel;
	private UISSSButton backButton;
	/// <summary>
	/// Holds the tabsInformation indices that got a button, in button order, so a bar index can be
	/// translated back to its tab entry.
	/// </summary>
	protected List<int> availableTabs = new List<int>();
	public SpriteRoot[] NavigationBarButtons {
		get {
			if(navigationBar){
				return navigationBar.buttons;
			}
			return null;
		}
	}
	private bool isVisible;
	/// <summary>
	/// The event fires only on change, but the GameObject, the bar and the component's enabled
	/// state are set on every assignment.
	/// </summary>
	public virtual bool IsVisible {
		get {
			return isVisible;
		}
		set {
			if (value != isVisible) {
				if (OnVisibilityChanged != null)
					OnVisibilityChanged(value);
			}
			gameObject.SetActive (value);
			if (navigationBar) {
				navigationBar.IsVisible = value;
			}
			isVisible = value;
			enabled = value;
		}
	}
	/// <summary>
	/// Stores a localization key, not display text; the label resolves it itself.
	/// </summary>
	protected string Title {
		set {
			if (titleLabel) {
				titleLabel.localizationKey = value;
				titleLabel.RefreshLocalizatedText();
			}
		}
	}
	protected virtual void Awake(){
		if(headerPrefab){
			var header = Instantiate(headerPrefab) as GameObject;
			header.transform.parent = transform;
			header.transform.localPosition = Vector3.zero;
			// The header prefab must have children named "Left" and "Right".
			var leftObj = header.transform.FindChild("Left");
			this.backButton = leftObj.GetComponentInChildren<UISSSButton>();
			var rightObj = header.transform.FindChild("Right");
			this.titleLabel = rightObj.GetComponentInChildren<TalvaniaSpriteText>();
		}
		if(navigationBarPrefab){
			var navigationBarObj = Instantiate(navigationBarPrefab) as GameObject;
			navigationBarObj.transform.parent = transform;
			navigationBar = navigationBarObj.GetComponent<UINavigationBar>();
			navigationBar.buttonsInformation = new List<NavigationButtonInformation>();
			// Flagged tabs are removed first, so later indices refer to the filtered list. For
			// example, removing entry 1 of 3 leaves 2 entries, and availableTabs becomes [0, 1].
			RemoveButtonsUnuseful();
			AddTabButtons ();
		}
		// The back button exists only if a header was built.
		if(backButton){
			backButton.OnPressDelegate = BackButtonPressed;
		}
		if(navigationBar){
			navigationBar.OnSelect += BarButtonSelected;
		}
	}
	private void AddTabButtons(){
		for (int idx = 0; idx < tabsInformation.Count; idx++) {
			if (!tabsInformation [idx].ShouldSkipThisSectionOnChineseBuild) {
				availableTabs.Add(idx);
				navigationBar.buttonsInformation.Add(tabsInformation[idx].buttonInformation);
			}
		}
	}
	private void RemoveButtonsUnuseful(){

		// Walking backwards keeps RemoveAt from shifting entries that have not yet been checked.
		for (int idx = tabsInformation.Count - 1; idx >= 0; idx--) {

			if(tabsInformation[idx].ShouldSkipThisSectionOnChineseBuild){

				tabsInformation.RemoveAt(idx);
			}

		}
	}
	protected virtual void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) {

			if(AlertMessage.Instance!=null && AlertMessage.Instance.IsVisible) return;

			var loader = (Loader)FindObjectOfType(typeof(Loader));

			// An enabled loader swallows Escape so the back action cannot fire during loading.
			if(loader!=null&&loader.enabled==true){
				return;
			}

			if(Helpers.ClosePopUp()){
				return;
			}

			Helpers.PlayCommonButtonSound();
			BackButtonPressed();
		}
	}
	
	protected virtual void BackButtonPressed(){
		if(OnBackButtonPressed!=null)
			OnBackButtonPressed();
	}
	/// <summary>
	/// No-op by default; overrides receive the bar's button index.
	/// </summary>
	protected virtual void BarButtonSelected(int idx){

	}
	/// <summary>
	/// Selection goes through the navigation bar and does nothing when there is no bar.
	/// </summary>
	public void SetSelectedTab(int idx){
		if(navigationBar != null){
			navigationBar.SetSelectedButton(idx);
		}
	}
	public abstract void Open();
}
[Serializable]
public class SectionTabInformation{
	public NavigationButtonInformation buttonInformation;
	public GameObject contentObject;
	public SectionType sectionType;
	public bool hasRequireSocialNetworkConnection = false;
	[SerializeField]
	private bool shouldSkipThisSectionOnChineseBuild = false;
	public bool ShouldSkipThisSectionOnChineseBuild{
		get{
			// True only when the build is for Chinese and this tab is flagged.
			return GlobalParams.Instance.IsBuildForChinese && shouldSkipThisSectionOnChineseBuild;
		}
	}
}
