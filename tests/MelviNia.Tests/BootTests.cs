using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootStartsASessionAndLoadsTheFirstLevel()
		{
			Game.StartLevel();
			string requested = null;
			FrameLoop.SceneLoadRequested += name => requested = requested ?? name;
			Assert.True(Game.StepUntil(() => requested != null));
			Assert.True(GlobalParams.Instance.IsInitialized);
			Assert.Equal(GlobalParams.Instance.UserID, LocalStorage.LastUsedUserId);
			Assert.Equal(Game.Server.Users[GlobalParams.Instance.UserID].Silver, GlobalParams.Instance.SilverCoins);
		}
	}
}
