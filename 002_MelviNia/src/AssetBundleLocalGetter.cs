using UnityEngine;

/// <summary>
/// Loads an asset that ships with the game instead of downloading its bundle. The asset is
/// looked for in the folders of AssetFactory's local asset paths, then at the Resources root.
/// </summary>
public class AssetBundleLocalGetter
{
	public Object LoadNextLocalResource(string url)
	{
		string assetName = Helpers.GetAssetNameFromURL(url);
		LocalAssetPaths paths = AssetFactory.Instance.localAssetInfo.paths;
		string[] folders =
		{
			paths.maleTops, paths.maleBottoms, paths.maleSneakers, paths.maleHairs, paths.maleHeads,
			paths.femaleTops, paths.femaleBottoms, paths.femaleSneakers, paths.femaleHairs, paths.femaleHeads
		};
		foreach (string folder in folders)
		{
			if (!string.IsNullOrEmpty(folder))
			{
				Object asset = Resources.Load(folder.TrimEnd('/') + "/" + assetName);
				if (asset != null)
				{
					return asset;
				}
			}
		}
		return Resources.Load(assetName);
	}
}
