extern alias server;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class AssetBundleTests
	{
		[Fact]
		public void WithoutLocalAssetsTheAvatarsProductsAreDownloadedFromTheServer()
		{
			var loaded = new List<string>();
			var failed = new List<string>();
			server::GameServer.User user = Game.StartMainMenu(u =>
			{
				EditorDebugParameters.Instance.ConnectionParameters.hasLocalAssetResources = false;
				EditorDebugParameters.Instance.ConnectionParameters.allowAssetBundleDownload = true;
				AssetFactory.Instance.AssetLoaded += (bundle, root, url) => loaded.Add(url);
				AssetFactory.Instance.AssetLoadFailed += (url, error) => failed.Add(url + ": " + error);
			});
			// Waits for at least one load to finish or fail, and for the avatar to be built, so
			// all five products have been requested.
			Assert.True(Game.StepUntil(() => loaded.Count + failed.Count > 0 && !AvatarFactory.Instance.IsCreatingAvatar));
			Assert.Empty(failed);
			// The captain's products, each fetched over WWW from the folder the client names.
			string[] slots = { "Bottom", "Hair", "Head", "Shoes", "Top" };
			for (int i = 0; i < slots.Length; i++)
			{
				// Worn is read by index, so it must list the products in the slot order above.
				Assert.Contains(slots[i] + "_" + user.Worn[i] + ".zeroasset", loaded);
			}
		}
	}
}
