using System.Collections;
using UnityEngine;

/// <summary>
/// Debug aid: logs every texture in memory with its size, then the total.
/// </summary>
public static class LoadedAssetsLog
{
	public static IEnumerator ListTextures()
	{
		// Waits a frame, so textures the closing cheat menu still uses are counted as well.
		yield return null;

		Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
		long totalBytes = 0;
		foreach (Texture texture in textures)
		{
			long bytes = (long)texture.width * texture.height * 4;
			totalBytes += bytes;
			Debug.Log("Texture " + texture.name + ": " + texture.width + "x" + texture.height + ", " + (bytes / 1024) + " KB");
		}
		Debug.Log(textures.Length + " textures loaded, " + (totalBytes / 1024) + " KB");
	}
}
