using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds avatars one at a time, in the order asked for: loads the product parts through
/// AssetFactory, moves their skinned meshes onto the gender's rig, sizes the avatar and adds the
/// component its use needs. Each request ends in AvatarCreated or AvatarCreationFailed.
/// </summary>
public class AvatarFactory : MonoBehaviour
{
	private const string FAT_MESH_SUFFIX = "_Fat";
	private const float MIN_HEIGHT_SCALE = 0.9f;
	private const float MAX_HEIGHT_SCALE = 1.1f;

	private class Request
	{
		public AvatarInformation info;
		public AvatarInitType initType;
	}

	/// <summary>
	/// Resources names of the rigs.
	/// </summary>
	public string maleAvatarPrefabName = "Avatars/Male";
	public string femaleAvatarPrefabName = "Avatars/Female";

	public string defaultMaleHeadURL;
	public string defaultFemaleHeadURL;
	public ActiveProducts botMaleProducts = new ActiveProducts();
	public ActiveProducts botFemaleProducts = new ActiveProducts();

	public event Action<AvatarInformation, GameObject> AvatarCreated;
	public event Action<string> AvatarCreationFailed;

	public static AvatarFactory Instance { get; private set; }

	/// <summary>
	/// True while an avatar is being built or waits to be.
	/// </summary>
	public bool IsCreatingAvatar { get; private set; }

	private Queue<Request> requests = new Queue<Request>();
	private Request current;
	private List<string> pendingUrls = new List<string>();
	private List<GameObject> parts = new List<GameObject>();
	private string failure;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		AssetFactory.Instance.AssetLoaded += OnPartLoaded;
		AssetFactory.Instance.AssetLoadFailed += OnPartLoadFailed;
	}

	public void CreateAvatar(AvatarInformation info, AvatarInitType initType)
	{
		Request request = new Request();
		request.info = info;
		request.initType = initType;
		requests.Enqueue(request);
		if (!IsCreatingAvatar)
		{
			CreateNextAvatar();
		}
	}

	/// <summary>
	/// Height from 0 to 1, shown as a uniform scale of the avatar.
	/// </summary>
	public static void SetHeight(GameObject avatar, float height)
	{
		avatar.transform.localScale = Vector3.one * Mathf.Lerp(MIN_HEIGHT_SCALE, MAX_HEIGHT_SCALE, height);
	}

	/// <summary>
	/// Weight from 0 (thin) to 1 (fat): every product with fat and thin meshes is morphed between
	/// them. Kept originals let the avatar be morphed again.
	/// </summary>
	public static void SetWeight(GameObject avatar, float weight, bool destroyOriginalMeshes = false)
	{
		foreach (Component child in avatar.GetComponentsInChildren(typeof(Transform), true))
		{
			if (child.name.EndsWith(FAT_MESH_SUFFIX))
			{
				string productName = child.name.Substring(0, child.name.Length - FAT_MESH_SUFFIX.Length);
				Helpers.MorphProductMeshes(avatar, productName, weight, destroyOriginalMeshes);
			}
		}
	}

	private void CreateNextAvatar()
	{
		IsCreatingAvatar = requests.Count > 0;
		if (!IsCreatingAvatar)
		{
			return;
		}
		current = requests.Dequeue();
		failure = null;
		parts.Clear();
		pendingUrls.Clear();

		ActiveProducts products = current.info.Products;
		List<AssetBundleToGet> assets = new List<AssetBundleToGet>();
		foreach (ProductData product in new ProductData[] { products.Top, products.Bottom, products.Sneakers, products.Hair, products.Head })
		{
			if (!string.IsNullOrEmpty(product.asset.url) && product.asset.url != AssetBundleInfo.DEFAULT_URL)
			{
				pendingUrls.Add(product.asset.url);
				assets.Add(new AssetBundleToGet(product.asset));
			}
		}

		if (assets.Count == 0)
		{
			FinishAvatar();
		}
		else
		{
			AssetFactory.Instance.LoadAssets(assets);
		}
	}

	private void OnPartLoaded(AssetBundle bundle, GameObject part, string url)
	{
		if (current != null && pendingUrls.Remove(url))
		{
			parts.Add(part);
			if (pendingUrls.Count == 0)
			{
				FinishAvatar();
			}
		}
	}

	private void OnPartLoadFailed(string url, string error)
	{
		if (current != null && pendingUrls.Remove(url))
		{
			failure = "Could not load " + url + ": " + error;
			if (pendingUrls.Count == 0)
			{
				FinishAvatar();
			}
		}
	}

	/// <summary>
	/// Runs once every part of the current request has answered, so late parts of a failed
	/// request are never taken for the next one.
	/// </summary>
	private void FinishAvatar()
	{
		Request request = current;
		current = null;

		if (failure == null)
		{
			GameObject avatar = BuildAvatar(request);
			if (AvatarCreated != null)
			{
				AvatarCreated(request.info, avatar);
			}
		}
		else
		{
			foreach (GameObject part in parts)
			{
				Destroy(part);
			}
			if (AvatarCreationFailed != null)
			{
				AvatarCreationFailed(failure);
			}
		}
		CreateNextAvatar();
	}

	private GameObject BuildAvatar(Request request)
	{
		string rigName = request.info.Gender == GenderType.Male ? maleAvatarPrefabName : femaleAvatarPrefabName;
		GameObject avatar = (GameObject)Instantiate(Resources.Load(rigName));

		MeshCombiner.CombineSMRenderers(avatar, parts.ToArray());
		foreach (GameObject part in parts)
		{
			Destroy(part);
		}

		SetHeight(avatar, request.info.Size.Height);
		// Only menu avatars are morphed again later, so only they keep their fat and thin meshes.
		SetWeight(avatar, request.info.Size.Size, request.initType != AvatarInitType.MainMenu);

		switch (request.initType)
		{
			case AvatarInitType.MainMenu:
				((MainMenuAvatar)avatar.AddComponent(typeof(MainMenuAvatar))).Initialize(request.info);
				break;
			case AvatarInitType.MatchLocalPlayer:
			case AvatarInitType.MatchRivalPlayer:
				avatar.AddComponent(typeof(UnityPlayer));
				break;
		}
		return avatar;
	}
}
