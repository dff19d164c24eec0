/*
 * Uploads a custom avatar face through the User updateAvatarFace call. StartService records the
 * skin colour in changeData, then sends the user id table with the face encoded as PNG in a form.
 * The reply is loaded back into changeData.
 */
using System;
using UnityEngine;
using System.Collections;

public class OnlineSetAvatarCustomFaceService : ISetAvatarCustomFaceService
{
	private const string SERVICE_CALL_STRING = "c=User&f=updateAvatarFace&p=";
	
	public OnlineSetAvatarCustomFaceService()
		: base()
	{
	}
	
	public override void StartService(MonoBehaviour caller, Texture2D faceTexture, Color skinColor)
	{
		changeData.skinColor = skinColor;
		
		Hashtable table = Helpers.UserIdTable;
		WWWForm form;
		// With a null texture no form is built and the skin colour is not added to the request,
		// although it is still stored in changeData.
		if (faceTexture != null)
		{
			form = new WWWForm();

			form.AddBinaryData("file", faceTexture.EncodeToPNG());

			table.Add("skincolor", Helpers.ConvertColorIntoHashtable(skinColor));
		}
		else
		{
			form = null;
		}
		
		RequestOnlineService(caller, SERVICE_CALL_STRING, table, form);
	}
	
	protected override void ProcessWebServiceResults(System.Object results, string url)
	{
		Hashtable table = (Hashtable)results;
		changeData.LoadFromHashtable(table); 
	}
	
	protected override void SyncLocalDataWithWebServiceResults()
	{
	}
}
