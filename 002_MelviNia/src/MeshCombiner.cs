using System;
using UnityEngine;

// This is used for combining body parts of different player items (heads, shoes, upper bodies, etc)
public static class MeshCombiner
{
	/// <summary>
	/// Copies every skinned renderer, including ones on inactive children, under target, bound to
	/// target's own bones.
	/// </summary>
	public static void CombineSMRenderers(GameObject target, params GameObject[] gameObjectsToCombine)
	{
		foreach (GameObject gameObjectToCombine in gameObjectsToCombine)
		{
			Component[] meshRenderers = gameObjectToCombine.GetComponentsInChildren(
				typeof(SkinnedMeshRenderer), true);

			foreach (SkinnedMeshRenderer renderer in meshRenderers)
			{
				CopySMRenderer(renderer, target, renderer.name);
			}
		}
	}

	public static void CopySMRenderer(SkinnedMeshRenderer renderer, GameObject target, string name)
	{
		GameObject meshCopyTarget = new GameObject(name);
		
		//-- Set player layer
		meshCopyTarget.layer = 8;
		
		SkinnedMeshRenderer meshCopy = (SkinnedMeshRenderer)meshCopyTarget.AddComponent(
			typeof(SkinnedMeshRenderer));

		// Mesh and materials are shared references, not copies, so edits to them also show on the
		// source.
		meshCopy.sharedMesh = renderer.sharedMesh;
		meshCopy.sharedMaterials = renderer.sharedMaterials;

		Transform[] bones = new Transform[renderer.bones.Length];

		for (int i = 0; i < renderer.bones.Length; ++i)
		{
			Transform newBone = null;

			// Go through all the target transforms and take the one that matches.  O(n^2) ftl :-)
			foreach (Transform targetBone in target.GetComponentsInChildren(typeof(Transform)))
			{
				if (targetBone.name == renderer.bones[i].name)
				{
					newBone = targetBone.transform;
					break;
				}
			}

			if (newBone == null)
			{
				// Every source bone must have a transform of the same name under target.
				throw new Exception("Bone not found: " + renderer.bones[i].name);
			}

			bones[i] = newBone;
		}

		meshCopy.bones = bones;
		meshCopyTarget.transform.parent = target.transform;
	}
}
