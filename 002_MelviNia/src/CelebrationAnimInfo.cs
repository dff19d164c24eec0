/*
 * Holds a list of player and camera animation clip pairs that can be edited in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CelebrationAnimInfo
{
    public AnimationClip playerAnimName;
    public AnimationClip cameraAnimClip;
}

public class CelebrationAnimInfos : MonoBehaviour
{
    public List<CelebrationAnimInfo> infos;
}
