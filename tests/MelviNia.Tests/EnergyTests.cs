extern alias server;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class EnergyTests
	{
		/// <summary>Energy as the server sends it after a match start: the next unit due in a minute.</summary>
		static EnergyInfo Left(int amount)
		{
			return new EnergyInfo { amount = amount, maxEnergy = 10, recoveryInterval = 240, timeLeftForNextRecovery = 60 };
		}

		static void Seconds(float seconds)
		{
			FrameLoop.Step(Mathf.CeilToInt(seconds / FrameLoop.FixedStep));
		}

		[Fact]
		public void EnergyRecoversOnTheRealtimeClock()
		{
			Game.StartMainMenu();
			Energy energy = Energy.Instance;
			energy.UpdateData(Left(5));
			// The next unit is due on the realtime clock truncated to whole seconds: up to a second early.
			Seconds(58);
			Assert.Equal(5, energy.Amount);
			Seconds(2.5f);
			Assert.Equal(6, energy.Amount);
			Seconds(240);
			Assert.Equal(7, energy.Amount);
			// Game time stopped (a paused match) while real time runs: the next loading screen counts the units owed.
			Time.timeScale = 0f;
			Seconds(480);
			Assert.Equal(7, energy.Amount);
			LevelLoader.Instance.RestartGameInMainMenuLevel();
			FrameLoop.Step();
			Assert.Equal(9, energy.Amount);
			Seconds(1000);
			Assert.Equal(10, energy.Amount);
		}

		[Fact]
		public void ARechargeIsBoughtWithGoldThroughTheServer()
		{
			server::GameServer.User user = Game.StartMainMenu();
			AlertMessage alert = AlertMessage.Instance;
			int gold = user.Gold, cost = server::GameServer.GameServer.EnergyRechargeGold;
			Assert.InRange(gold, cost, 2 * cost - 1);
			Energy.Instance.UpdateData(Left(3));
			// The play buttons' path: the low-energy alert, then the recharge offer priced by the server.
			Energy.Instance.ShowLowEnergyMessage();
			Game.Press(alert.btnAccept);
			Assert.True(Game.StepUntil(() => alert.IsVisible));
			Assert.Same(alert.buyEnergy, alert.Descriptor);
			Assert.Equal(cost.ToString(), alert.buyEnergy.fillCost);
			Assert.Equal(Language.Get("POP_UP_BUY_ENERGY_DECLINE").Replace("{X}", "25"), alert.btnDecline.Text);
			Game.Press(alert.btnAccept);
			Assert.True(Game.StepUntil(() => alert.IsVisible));
			Assert.Same(alert.energyPurchased, alert.Descriptor);
			Assert.True(Energy.Instance.IsBarFull);
			Assert.Equal(gold - cost, user.Gold);
			Assert.Equal(user.Gold, GlobalParams.Instance.GoldCoins);

			// Not enough gold left: the offer leads to the not-enough-cash alert and nothing is bought.
			Game.Press(alert.btnClose);
			Energy.Instance.UpdateData(Left(3));
			Game.Press((UISSSButton)MainMenuManager.Instance.topBar.buttons[0]); // the top bar's energy counter
			Assert.True(Game.StepUntil(() => alert.IsVisible));
			Game.Press(alert.btnAccept);
			Assert.True(Game.StepUntil(() => alert.IsVisible));
			Assert.Same(alert.notEnoughCash, alert.Descriptor);
			Assert.Equal(3, Energy.Instance.Amount);
			Assert.Equal(gold - cost, user.Gold);
		}
	}
}
