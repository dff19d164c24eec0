/*
 * Fills avatar face data from a Hashtable: a face URL string and a nested head asset-bundle
 * description, each under a fixed key.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using UnityEngine;

[Serializable]
public class AvatarFaceChangeData : BaseContainer
{
	#region Hashtable Keys
	
	private const string FACE_URL_HASHTABLE_KEY = "skinurl";
	private const string HEAD_ASSET_BUNDLE_HASHTABLE_KEY = "head";	
	
	#endregion
	
	public string faceUrl;
	public Color skinColor;
	public AssetBundleInfo headAssetBundle = new AssetBundleInfo();
			
	public override void LoadFromHashtable(Hashtable table)
	{
		faceUrl = (string)Helpers.ReturnHashtableValue(table, 
			FACE_URL_HASHTABLE_KEY, string.Empty);
		
		// An empty Hashtable is the default passed in, so headAssetBundle is loaded even when the
		// key is absent.
		headAssetBundle.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, 
			HEAD_ASSET_BUNDLE_HASHTABLE_KEY, new Hashtable()));
	}	
}
