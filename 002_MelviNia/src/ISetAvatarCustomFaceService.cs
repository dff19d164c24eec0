/*
 * Declares the service that sets an avatar's custom face from a texture and skin colour.
 * CreateService returns an OnlineSetAvatarCustomFaceService, and changeData starts as a new
 * AvatarFaceChangeData.
 */
using UnityEngine;

[System.Serializable]
public abstract class ISetAvatarCustomFaceService : ServiceBase
{
	public AvatarFaceChangeData		changeData		=	new AvatarFaceChangeData();

	#region -------service point-------------------------------------------------------------------------
	public abstract void StartService(MonoBehaviour caller, Texture2D faceTexture, Color skinColor);
	#endregion
	
	#region -------service front-end methods-------------------------------------------------------------
	public static ISetAvatarCustomFaceService CreateService()
	{
		ISetAvatarCustomFaceService service	=	new OnlineSetAvatarCustomFaceService();
		return service;
	}
	#endregion
}
