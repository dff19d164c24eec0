using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This container contains paths to where different asset bundles were store.
/// These are Local PUbilsh Variables and are set in the editor.
/// </summary>
[System.Serializable]
public class LocalAssetPaths
{
    /// <summary>
    /// The path for all male tops
    /// </summary>
    public string maleTops;
    /// <summary>
    /// The path for all male bottoms.
    /// </summary>
    public string maleBottoms;
    /// <summary>
    /// The path for all male sneakers.
    /// </summary>
    public string maleSneakers;
    /// <summary>
    /// The path for all male hairs.
    /// </summary>
    public string maleHairs;
    /// <summary>
    /// The path for all male heads
    /// </summary>
    public string maleHeads;
    /// <summary>
    /// The path for all female tops.
    /// </summary>
    public string femaleTops;
    /// <summary>
    /// The path for all female bottoms.
    /// </summary>
    public string femaleBottoms;
    /// <summary>
    /// The path for all female sneakers.
    /// </summary>
    public string femaleSneakers;
    /// <summary>
    /// The path for all female hairs.
    /// </summary>
    public string femaleHairs;
    /// <summary>
    /// The path for all female heads.
    /// </summary>
    public string femaleHeads;
}


/// <summary>
/// This container has all names to every local asset installed in the Scene.
/// </summary>
[System.Serializable]
public class LocalAssetInfoContainer
{
    /// <summary>
    /// The Paths given by a user in the inspector.
    /// </summary>
    public LocalAssetPaths paths;

    /// <summary>
    /// This contains all names of all male tops.
    /// </summary>
    public List<string> maleTops;
    /// <summary>
    /// This contains all names of all male bottoms.
    /// </summary>
    public List<string> maleBottoms;
    /// <summary>
    /// This contains all names of all male sneakers.
    /// </summary>
    public List<string> maleSneakers;
    /// <summary>
    /// This contains all names of all male hairs.
    /// </summary>
    public List<string> maleHairs;
    /// <summary>
    /// This contains all names of all male heads.
    /// </summary>
    public List<string> maleHeads;
    /// <summary>
    /// This contains all names of all female tops.
    /// </summary>
    public List<string> femaleTops;
    /// <summary>
    /// This contains all names of all female bottoms.
    /// </summary>
    public List<string> femaleBottoms;
    /// <summary>
    /// This contains all names of all female sneakers.
    /// </summary>
    public List<string> femaleSneakers;
    /// <summary>
    /// This contains all names of all female hairs.
    /// </summary>
    public List<string> femaleHairs;
    /// <summary>
    /// This contains all names of all female heads.
    /// </summary>
    public List<string> femaleHeads;

    /// <summary>
    /// Given a list of prefabs, this returns a random prefab name from the list.
    /// </summary>
    /// <param name="prefabNames">The list of prefab names</param>
    /// <returns></returns>
    public static string GetRandomPrefabName( List<string> prefabNames )
    {
        // An empty list returns null, and a null list throws before the check.
        if ( prefabNames.Count > 0)
        {
            // The integer Range excludes its upper bound, so a list of 4 gives an index from 0 to
            // 3.
            int randomPrefab = UnityEngine.Random.Range( 0, prefabNames.Count );
            return prefabNames[randomPrefab];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// This empties the list of local assets if we are downloading them from the server rather then loading them from the inspector.
    /// </summary>
    public void Initialize()
    {
        // The inspector lists are kept only when local asset resources exist. After clearing,
        // GetRandomPrefabName returns null for every list.
        if ( !GlobalParams.Instance.HasLocalAssetResources )
        {
            ClearMaleAssets();
            ClearFemaleAssets();
        }
    }

    /// <summary>
    /// Clears all male related objects.
    /// </summary>
    private void ClearMaleAssets()
    {
        // Each list must already exist, normally assigned by serialization, or Clear throws.
        maleTops.Clear();
        maleBottoms.Clear();
        maleSneakers.Clear();
        maleHairs.Clear();
        maleHeads.Clear();
    }

    /// <summary>
    /// Clears all female related objects
    /// </summary>
    private void ClearFemaleAssets()
    {
        // The same rule applies to the female lists: each must be non-null before Clear.
        femaleTops.Clear();
        femaleBottoms.Clear();
        femaleSneakers.Clear();
        femaleHairs.Clear();
        femaleHeads.Clear();
    }
}
