/*
 * List entry for one photo. SetData stores the photo and starts the preloader, and pressing the
 * item's button hands that photo to the OnGetItem callback that FaceImageSelector assigns.
 */
using UnityEngine;

public class FacePhotoItem : FaceItem 
{
	public System.Action<SocialNetworkPhoto> OnGetItem;
		
	public SocialNetworkPhoto Data { get; private set; }

	private void Awake()
	{
		actionButton.OnPressDelegate = OnPress;
	}
	
	public void SetData(SocialNetworkPhoto data)
	{
		Data = data;
		StartPreloader();
	}
	
	private void OnPress()
	{
		if (OnGetItem != null)
		{
			OnGetItem(Data);
		}
	}
}
