/*
 * Holds a public, serialized list of prefab GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabReferenceHolder : MonoBehaviour
{
    public List<GameObject> prefabs;
}
