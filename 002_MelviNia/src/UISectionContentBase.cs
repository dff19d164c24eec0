/*
 * Base for a section's content panel. Its visibility setter toggles the GameObject and, when a
 * panel becomes visible inside the main menu, prepares the shared avatars. Avatar refreshes ask
 * AvatarFactory to build an avatar and listen for its creation event through one-shot handlers.
 */
using UnityEngine;
using System;

public abstract class UISectionContentBase : MonoBehaviour, IUITalvaniaObject {

	public System.Action<bool> OnVisibilityChanged;
	
	private bool isVisible;
	public virtual bool IsVisible {
		get {
			return isVisible;
		}
		// The callback and avatar setup run only on an actual change, but SetActive and the stored
		// flag are applied on every assignment.
		set {
			if (value != isVisible) {
				if(OnVisibilityChanged!=null)
					OnVisibilityChanged(value);

				if(value && Helpers.IsInMainMenu){

					MainMenuManager.Instance.Avatars.PreSetup();

					SetupAvatars();
				}
			}
			
			gameObject.SetActive (value);
			isVisible = value;
		}
	}
	public abstract void Load();
	public abstract void Initialize();

	/// <summary>
	/// Turns off every team avatar, then gives the preview avatar, if any, its own setup.
	/// </summary>
	protected virtual void SetupAvatars(){

		foreach (var avatar in MainMenuManager.Instance.Avatars.AllAvatarsInTeam) {
			avatar.DisableForSection();
		}

		if (MainMenuManager.Instance.Avatars.Preview != null) {
			SetupPreviewAvatar();
		} 
	}
	protected void RefreshCaptainAvatar(AvatarInformation newCaptainAvInfo){
		
		// Subscribes before requesting creation so the event is not missed. The handler
		// unsubscribes itself, so one request gets one callback.
		AvatarFactory.Instance.AvatarCreated += OnCaptainAvatarCreated;
		AvatarFactory.Instance.CreateAvatar(newCaptainAvInfo, AvatarInitType.MainMenu);
	}
	
	protected virtual void OnCaptainAvatarCreated(AvatarInformation _avt, GameObject _avatarObj){
		AvatarFactory.Instance.AvatarCreated -= OnCaptainAvatarCreated;
		// The new captain then drives a preview refresh, but only when a preview avatar exists.
		MainMenuManager.Instance.Avatars.Captain = (MainMenuAvatar)_avatarObj.GetComponent (typeof(MainMenuAvatar));
		
		if (MainMenuManager.Instance.Avatars.Preview != null) {
			RefreshPreviewAvatar ();
		}
	}
	
	protected void RefreshPreviewAvatar(){
		// Rebuilds the preview from the current captain's avatar information.
		RefreshPreviewAvatar (MainMenuManager.Instance.Avatars.Captain.AvatarInfo);
	}
	
	protected void RefreshPreviewAvatar(AvatarInformation previewAvInfo){
		
		AvatarFactory.Instance.AvatarCreated += OnPreviewAvatarCreated;
		AvatarFactory.Instance.CreateAvatar(previewAvInfo, AvatarInitType.MainMenu);
	}
	
	protected virtual void OnPreviewAvatarCreated(AvatarInformation _avt, GameObject _avatarObj){
		AvatarFactory.Instance.AvatarCreated -= OnPreviewAvatarCreated;
		MainMenuManager.Instance.Avatars.Preview = (MainMenuAvatar)_avatarObj.GetComponent (typeof(MainMenuAvatar));
		SetupPreviewAvatar ();
	}
	protected virtual void SetupPreviewAvatar(){
		MainMenuManager.Instance.Avatars.Preview.DisableForSection ();
	}
}
