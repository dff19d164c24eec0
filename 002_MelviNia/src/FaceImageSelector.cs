/*
 * Drives a scrolling picker over Facebook photo albums and then over the photos of one album. The
 * controller's album list is shown first. Tapping an album requests its photos through handlers
 * that unsubscribe themselves on success or failure, and the photo list then replaces the albums
 * in the same scroll list. Each rebuild clears the items, frees memory, instantiates prefab items
 * and then downloads thumbnails one by one in DownloadImage. Tapping a photo closes the popup,
 * opens the image modifier panel and hands it the full-size texture. viewingImageType records
 * which list is showing and steers the snap, back and download code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FaceImageSelector : MonoBehaviour 
{
	public string chooseAndAblumKey;
	public string pickYourPhotoKey;

	public UIPanel panel;
	public UIScrollList scrollList;

	public UISSSButton closeButton;
	public UISSSButton backButton;
	public SpriteText description;
	public TalvaniaSpriteText titleLabel;
	
	public FaceSelectorController controller;

	public UISSSButton nextButton;
	public UISSSButton prevButton;
	
	public FaceAlbumItem albumPrefabItem;
	public FacePhotoItem photoPrefabItem;

	public Texture2D defaultTexture;

	/// <summary>
	/// Index of the item last snapped to or tapped. The arrow buttons and OpenSelectedPhoto both
	/// read it.
	/// </summary>
	private int selectedItem;

	/// <summary>
	/// Album id requested by GetCurrentAlbumData. It is kept so that a retry or
	/// OpenLastSelectedAlbum asks for the same album.
	/// </summary>
	private string selectedAlbum = string.Empty;
	private CurrentImageSelectorType viewingImageType;

	private List<SocialNetworkPhoto> currentPhotos;

	private enum CurrentImageSelectorType
	{
		Album,
		Photo
	};

	/// <summary>
	/// Its signature matches a panel transition delegate. FaceSelectorController registers it so
	/// that the album list is built only after the panel's bring-in ends.
	/// </summary>
	public void InitializeAlbumListItems(UIPanelBase panel, EZTransition transition)
	{
		StartCoroutine(OnGetAlbumList());
	}
	
	private IEnumerator OnGetAlbumList()
	{
		viewingImageType = CurrentImageSelectorType.Album;

		if (titleLabel != null)
		{
			titleLabel.RefreshLocalizatedText(chooseAndAblumKey);
		}

		//Buttons
		backButton.OnPressDelegate = null;
		// The album list is the first level, so the back button is hidden here.
		backButton.gameObject.SetActive(false);
		nextButton.OnPressDelegate = NextElement;
		prevButton.OnPressDelegate = PrevElement;
		closeButton.OnPressDelegate = ClosePopUp;
		
		//Let's start clean
		scrollList.ClearList(true);

		//Let's drop some memory
		System.GC.Collect();
		// Because the list was cleared first, the collection and asset unload can release the
		// removed items before the new ones are loaded.
		System.GC.WaitForPendingFinalizers();
		yield return Resources.UnloadUnusedAssets();

		//Let's load all items
		foreach (SocialNetworkAlbum album in controller.PhotoAlbums)
		{
			FaceAlbumItem item = Instantiate(albumPrefabItem) as FaceAlbumItem;
			item.SetData(album);
			
			item.OnGetItem = ViewAlbumData;
			
			scrollList.AddItem(item.GetComponent<UIListItemContainer>());
			
			item.itemIcon.UpdateUVs();
		}
		
		selectedItem = 0;
		// Each snap calls SelectedItem, which keeps selectedItem and the album name text in step
		// with the list.
		scrollList.AddItemSnappedDelegate(SelectedItem);
		scrollList.ScrollToItem(selectedItem, 0f);
				
		//Let's load the pic
		if (scrollList.Count > 0)
		{
			// Thumbnails load in their own coroutine, so the list appears at once with preloaders
			// spinning.
			StartCoroutine(DownloadImage());
		}
		
	}

	/// <summary>
	/// Steps right and wraps to the first item after the last. With 4 items and selectedItem 3, it
	/// scrolls to index 0 and passes 0.5 instead of 1 as the scroll argument.
	/// </summary>
	void NextElement()
	{
		if(selectedItem < scrollList.Count-1)
		{
			scrollList.ScrollToItem(selectedItem + 1, 1f);
		}
		else
		{
			scrollList.ScrollToItem(0,.5f);
		}
	}
	
	/// <summary>
	/// Mirror of NextElement: from index 0 it wraps to the last item.
	/// </summary>
	void PrevElement()
	{
		
		if(selectedItem > 0)
		{
			scrollList.ScrollToItem(selectedItem - 1, 1f);
		}
		else
		{
			scrollList.ScrollToItem(scrollList.Count-1, .5f);
		}
	}

	/// <summary>
	/// Called by the scroll list when an item snaps into place. A null item is ignored.
	/// </summary>
	public void SelectedItem(IUIListObject item)
	{
		if (item == null)
			return;
		
		selectedItem = item.Index;

		if (viewingImageType == CurrentImageSelectorType.Album)
		{
			FaceAlbumItem albumItem = item.gameObject.GetComponent<FaceAlbumItem>();
			if (albumItem != null && description != null)
			{
				description.Text = albumItem.Data.name;
			}
		}

		// Both item types derive from FaceItem, so the icon is refreshed for albums and photos
		// alike.
		FaceItem face = item.gameObject.GetComponent<FaceItem>();
		face.itemIcon.UpdateUVs();	
	}

	public void GoBackToAlbums()
	{
		if (viewingImageType == CurrentImageSelectorType.Photo)
		{
			StartCoroutine(OnGetAlbumList());
		}
	}
	
	public void ClosePopUp()
	{
		scrollList.ClearList(true);
		// The close delegate is cleared, so further presses do nothing until a list rebuild binds
		// it again.
		closeButton.OnPressDelegate = null;
		panel.Dismiss();
	}

	private void ViewAlbumData(SocialNetworkAlbum albumData)
	{
		selectedAlbum = albumData.id;

		GetCurrentAlbumData();
	}

	public void OpenLastSelectedAlbum()
	{
		panel.BringIn();

		GetCurrentAlbumData();
	}

	/// <summary>
	/// Switches to photo mode before the reply arrives. The handlers subscribed here are removed
	/// again in OnPhotoRequestSucceeded or OnPhotoRequestFailed.
	/// </summary>
	private void GetCurrentAlbumData()
	{
		viewingImageType = CurrentImageSelectorType.Photo;

		SocialNetworkManager.Instance.Facebook.PhotosReceivedEvent += OnPhotoRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.PhotosFailedEvent += OnPhotoRequestFailed;
		SocialNetworkManager.Instance.Facebook.RequestPhotos(selectedAlbum);
	}

	private void OnPhotoRequestSucceeded(SocialNetworkBase _network, List<SocialNetworkPhoto> photos)
	{
		SocialNetworkManager.Instance.Facebook.PhotosReceivedEvent -= OnPhotoRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.PhotosFailedEvent -= OnPhotoRequestFailed;
		
		// Kept so that ViewPhotoData can map a tapped photo back to its list index.
		currentPhotos = photos;
		
		StartCoroutine(OnGetPhotoList());
	}

	private IEnumerator OnGetPhotoList()
	{
		if (titleLabel != null)
		{
			titleLabel.RefreshLocalizatedText(pickYourPhotoKey);
		}
		if (description != null)
		{
			description.Text = string.Empty;
		}
		
		//Let's start clean
		scrollList.ClearList(true);
		
		//Let's drop some memory
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		yield return Resources.UnloadUnusedAssets();

		// The buttons are rebound here as well, because OpenLastSelectedAlbum reaches this list
		// without the album list running first, after ClosePopUp has cleared the close delegate.
		nextButton.OnPressDelegate = NextElement;
		prevButton.OnPressDelegate = PrevElement;
		closeButton.OnPressDelegate = ClosePopUp;
		
		//Let's load all items
		foreach(SocialNetworkPhoto photo in currentPhotos)
		{
			FacePhotoItem item = Instantiate(photoPrefabItem) as FacePhotoItem;
			item.SetData(photo);
			
			item.OnGetItem = ViewPhotoData;
			
			scrollList.AddItem(item.GetComponent<UIListItemContainer>());

			item.itemIcon.UpdateUVs();
		}
		
		selectedItem = 0;
		scrollList.AddItemSnappedDelegate(SelectedItem);
		scrollList.ScrollToItem(selectedItem, 0f);
		
		//Let's load the pic
		if (scrollList.Count > 0)
		{
			StartCoroutine(DownloadImage());
		}
		
		// Back is offered only from the photo list, and GoBackToAlbums rebuilds the album list.
		backButton.OnPressDelegate = GoBackToAlbums;
		backButton.gameObject.SetActive(true);
	}

	private void OnPhotoRequestFailed(SocialNetworkBase _network, string _error)
	{
		SocialNetworkManager.Instance.Facebook.PhotosReceivedEvent -= OnPhotoRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.PhotosFailedEvent -= OnPhotoRequestFailed;

		// Accept retries the same album, while close reloads the main menu with no section.
		AlertMessage.Instance.Show(AlertMessage.Instance.facebookConnectionError);
		AlertMessage.Instance.facebookConnectionError.buttonAccept.TempPressDelegate = delegate {
			OnRetryGettingPhotos();
		};
		AlertMessage.Instance.facebookConnectionError.buttonClose.TempPressDelegate = delegate {
			LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
		};
	}

	private void OnRetryGettingPhotos()
	{
		SocialNetworkManager.Instance.Facebook.PhotosReceivedEvent += OnPhotoRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.PhotosFailedEvent += OnPhotoRequestFailed;
		SocialNetworkManager.Instance.Facebook.RequestPhotos(selectedAlbum);
	}

	private void ViewPhotoData(SocialNetworkPhoto photoData)
	{
		// IndexOf locates the tapped photo. If it is not in currentPhotos, the last snapped index
		// stays selected.
		int tappedIndex = currentPhotos.IndexOf(photoData);
		if (tappedIndex >= 0)
		{
			selectedItem = tappedIndex;
		}
		StartCoroutine(OpenSelectedPhoto());
	}

	/// <summary>
	/// The photo opened is the one at selectedItem, the tapped item or else the last snapped item.
	/// </summary>
	private IEnumerator OpenSelectedPhoto()
	{
		// The list was built from currentPhotos in order, so the item at selectedItem holds the
		// chosen photo.
		string texURL = scrollList.GetItem(selectedItem).gameObject.GetComponent<FacePhotoItem>().Data.sourceUrl;
		
		if (texURL != null && texURL != string.Empty && texURL != string.Empty)
		{
			#region drop some memory
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			yield return Resources.UnloadUnusedAssets();
			#endregion

			ClosePopUp();

			// The modifier panel opens with its image at zero size. DownloadSelectedImage then
			// either fills it or dismisses the panel.
			controller.imageModifier.selectedImage.SetSize (0, 0);
			controller.imageModifier.panel.BringIn ();
			
			StartCoroutine(DownloadSelectedImage (texURL));
		}
	}

    /// <summary>
    /// Downloads each item's cover or thumbnail in list order, one request at a time. An empty URL
    /// or a failed request puts defaultTexture on that item instead.
    /// </summary>
    private IEnumerator DownloadImage()
    {
		if (viewingImageType == CurrentImageSelectorType.Album)
		{
	        for (int x = 0; x < scrollList.Count; x++)
	        {
                UIListItemContainer selectedElement = (UIListItemContainer) scrollList.GetItem(x);
		        FaceAlbumItem selectedItem = selectedElement.GetComponent<FaceAlbumItem>();
				
				if (selectedItem != null)
				{
					if (selectedItem.Data.coverUrl != string.Empty && selectedItem.Data.coverUrl != string.Empty)
					{
                        WWW pic = new WWW(selectedItem.Data.coverUrl);
                        yield return pic;
						
                        if (pic.error != null)
                        {
                            Debug.Log(pic.error);
                            selectedItem.SetIcon(defaultTexture);
                        }
                        else
                        {
							selectedItem.SetIcon(pic.texture);
						}
					}
					else
					{
						selectedItem.SetIcon(defaultTexture);
					}
				}
			}
		}
		else if (viewingImageType == CurrentImageSelectorType.Photo)
		{
			for (int x = 0; x < scrollList.Count; x++)
			{
				UIListItemContainer selectedElement = (UIListItemContainer) scrollList.GetItem(x);
				FacePhotoItem selectedItem = selectedElement.GetComponent<FacePhotoItem>();
				
				if (selectedItem != null)
				{
					if (selectedItem.Data.thumbnailUrl != string.Empty && selectedItem.Data.thumbnailUrl != string.Empty)
					{
						WWW pic = new WWW(selectedItem.Data.thumbnailUrl);
						yield return pic;
						
						if (pic.error != null)
						{
							Debug.Log(pic.error);
							selectedItem.SetIcon(defaultTexture);
						}
						else
						{
							selectedItem.SetIcon(pic.texture);
						}
					}
					else
					{
						selectedItem.SetIcon(defaultTexture);
					}
				}
			}
		}
    }

	/// <summary>
	/// On error the modifier panel opened by OpenSelectedPhoto is dismissed. Otherwise the texture
	/// goes to the image modifier together with the controller.
	/// </summary>
	private IEnumerator DownloadSelectedImage(string url)
	{
        WWW pic = new WWW(url);
		
		yield return pic;
		
		if (pic.error != null)
		{
			
			Debug.Log(pic.error);
			
			controller.imageModifier.panel.Dismiss ();
            
		}
		else
		{
			controller.imageModifier.OnSelectedImage (controller, pic.texture);
		}
	}


}
