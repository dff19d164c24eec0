/*
 * Runs each client web service against the in-process server, aliased as "server", and compares
 * client state with the server's user record afterwards. Boot starts the boot scene and steps
 * frames until GlobalParams is initialised. Tests then change that server record directly, so any
 * matching client value can only have come from a service reply. Succeeds and Fails attach their
 * handlers before StartService runs, with GlobalParams.Instance as the caller. Game.StepUntil then
 * drives frames until an event fires; its boolean result is asserted, so a service that never
 * answers fails the test instead of hanging.
 */
extern alias server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MelviNia.Data;
using MelviNia.GameSimulation;
using UnityEngine;
using Xunit;
using ServerUser = server::GameServer.User;

namespace MelviNia.Tests
{
	/// <summary>
	/// Each service family through its own StartService against the server stand-in, stepped by the
	/// frame loop, with the boot scene's managers; then the error path.
	/// </summary>
	public class ServiceTests
	{
		/// <summary>Boots until the boot session is in and stays in the boot scene; gives the server's record of the user.</summary>
		static ServerUser Boot()
		{
			Game.StartLevel();
			// Without this wait, the user ID read below could still be unset.
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.IsInitialized));
			// Disabling AppStarter stops it from moving on to the next scene while the services
			// run.
			AppStarter.Instance.enabled = false;
			// The lookup uses the client's own UserID, so the record returned is the user the
			// client booted as.
			return Game.Server.Users[GlobalParams.Instance.UserID];
		}

		/// <summary>Starts the service on a persistent caller and steps until it succeeds.</summary>
		static void Succeeds(ServiceBase service, Action<MonoBehaviour> start)
		{
			bool done = false;
			// The handler is attached before the start, so a reply that arrives during the first
			// step is not missed.
			service.SucceededEvent += () => done = true;
			start(GlobalParams.Instance);
			Assert.True(Game.StepUntil(() => done));
		}

		/// <summary>Starts the service with internal error handling off and steps until FailedEvent gives its code.</summary>
		static WebServiceErrorCodes Fails(ServiceBase service, Action<MonoBehaviour> start)
		{
			// A nullable code tells "no failure yet" apart from any real code value, including a
			// code equal to 0.
			WebServiceErrorCodes? code = null;
			service.internalErrorHandling = false;
			service.FailedEvent += (c, error) => code = c;
			start(GlobalParams.Instance);
			Assert.True(Game.StepUntil(() => code != null));
			return code.Value;
		}

		[Fact]
		public void SessionStartStoresTheTokenAndTheUsersData()
		{
			ServerUser me = Boot();
			// The boot token is kept so the test can show that the new session replaced it.
			string bootToken = LocalStorage.ServerToken;
			me.Gold = 77;
			me.Energy = 4;
			var session = new OnlineSessionStartService();
			// The user's Id is passed, so the server resumes this same user and returns its token,
			// gold and energy.
			Succeeds(session, c => session.StartService(c, me.Id));
			Assert.NotEqual(bootToken, LocalStorage.ServerToken);
			Assert.Equal(me.Token, LocalStorage.ServerToken);
			Assert.Equal(77, GlobalParams.Instance.GoldCoins);
			Assert.Equal(4, Energy.Instance.Amount);
		}

		[Fact]
		public void SyncDataCreditsTodaysDailyReward()
		{
			ServerUser me = Boot();
			// DateTime.MinValue makes the daily reward due. Clearing the pending flag means any
			// credit seen next comes from this sync.
			me.NextDaily = DateTime.MinValue;
			GlobalParams.Instance.HasPendingDailyRewards = false;
			int silver = GlobalParams.Instance.SilverCoins;
			var sync = new ObtainSyncDataService();
			Succeeds(sync, c => sync.StartService(c, IAPPlatformID.GooglePlay));
			Assert.Equal(2, sync.Info.dailyRewardInfo.currentDay);
			Assert.True(GlobalParams.Instance.SilverCoins > silver);
			Assert.Equal(me.Silver, GlobalParams.Instance.SilverCoins);
			// The next reward is expected one day (86400 seconds) after now in real time, within
			// one second.
			Assert.Equal(Time.realtimeSinceStartup + 86400, GlobalParams.Instance.NextRealTimeDailyReward, 1.0);
		}

		[Fact]
		public void EnergyRechargeCostThenBuyFillsTheBarForGold()
		{
			ServerUser me = Boot();
			me.Energy = 2;
			me.Gold = 25;
			var cost = new ObtainEnergyRechargeCostService();
			Succeeds(cost, c => cost.StartService(c));
			// Info is cast to EnergyRechargeCost, and its first entry is the price used in the
			// checks below.
			CurrencyInfo price = ((EnergyRechargeCost)cost.Info).energyRechargeCosts[0];
			Assert.Equal(CurrencyType.GoldCoins, price.currencyType);
			var buy = new BuyEnergyService();
			Succeeds(buy, c => buy.StartService(c));
			Assert.Equal(Energy.Instance.MaxEnergyAmount, Energy.Instance.Amount);
			// With 25 gold and a price amount p, the client should show 25 − p and match the
			// server.
			Assert.Equal(25 - price.amount, GlobalParams.Instance.GoldCoins);
			Assert.Equal(me.Gold, GlobalParams.Instance.GoldCoins);
		}

		[Fact]
		public void BotsAreListedAndOneIsHired()
		{
			ServerUser me = Boot();
			IGetBotsService list = IGetBotsService.CreateService();
			Succeeds(list, c => list.StartService(c));
			// The first listed bot that the user does not already own is chosen, so the hire
			// really adds a bot.
			BotBasicInfo bot = list.botsList.First(b => !me.Bots.ContainsKey(b.ID));
			Assert.False(string.IsNullOrEmpty(bot.name));
			int gold = me.Gold;
			IContractBot hire = IContractBot.CreateService();
			// The last argument, 3, is the gold amount the test expects the server to deduct.
			Succeeds(hire, c => hire.StartService(c, bot, GlobalParams.Instance.UserID, 3));
			Assert.Equal(bot.ID, hire.currentBot.ID);
			// A freshly hired bot arrives inactive, not on the field.
			Assert.False(hire.currentBot.IsActive);
			Assert.True(me.Bots.ContainsKey(bot.ID));
			Assert.Equal(gold - 3, me.Gold);
		}

		[Fact]
		public void MatchStartTakesEnergyAndBoostsAndTheReportPaysTheWin()
		{
			ServerUser me = Boot();
			// A MatchGameManager and two power-ups are created so the start reply has objects to
			// put prices on. One step gives them a frame before the service starts.
			var manager = new GameObject("Match").AddComponent<MatchGameManager>();
			foreach (PowerUpType type in new[] { PowerUpType.GoldenGoal, PowerUpType.ExtendTime })
			{
				new GameObject(type.ToString()).AddComponent<UnityPowerUp>().skillType = type;
			}
			FrameLoop.Step();
			IStartMatchAgainstCpuService start = IStartMatchAgainstCpuService.CreateService();
			Succeeds(start, c => start.StartService(c, new List<BoostType> { BoostType.DoubleSpeed }));
			Assert.Equal(me.Energy, Energy.Instance.Amount);
			Assert.Equal(me.Silver, GlobalParams.Instance.SilverCoins);
			// After the start reply, GoldenGoal is priced at 2 gold.
			Assert.Equal(2, manager.GetPowerUp(PowerUpType.GoldenGoal).PurchaseCost.GoldCoins);

			// XP and silver are taken as a snapshot before the report, so the increase can be
			// seen.
			int xp = me.Xp, silver = me.Silver;
			IReportMatchResultsService report = IReportMatchResultsService.CreateService();
			// A 3–1 win on Easy is the result that should pay out XP and silver.
			var result = new MatchResultServiceParameters { goalsPlayerTeam = 3, goalsRivalTeam = 1, difficulty = "Easy" };
			Succeeds(report, c => report.StartService(c, result));
			Assert.True(me.Xp > xp && me.Silver > silver);
			Assert.Equal(me.Xp, GlobalParams.Instance.UserXP);
			Assert.Equal(me.Silver, GlobalParams.Instance.SilverCoins);
		}

		[Fact]
		public void LeaderboardPagesFromTheGivenRow()
		{
			ServerUser me = Boot();
			// int.MaxValue PvP points put this user in the first leaderboard row.
			me.Pvp = int.MaxValue;
			var top = new GetLeaderBoardService();
			Succeeds(top, c => top.StartService(c, new Hashtable { { "last", 0 } }));
			var board = (LeaderBoardInfoList)top.Info;
			Assert.Equal(Game.Server.Users.Count, board.totalUsers);
			Assert.Equal(me.Id, board.leaderBoardList[0].talvaniaId);
			Assert.Equal(int.MaxValue, board.leaderBoardList[0].pvppoints);
			var next = new GetLeaderBoardService();
			// "last" = 1 asks for the page after the first row, so its first entry has index 1.
			Succeeds(next, c => next.StartService(c, new Hashtable { { "last", 1 } }));
			Assert.Equal(1, ((LeaderBoardInfoList)next.Info).leaderBoardList[0].index);
		}

		[Fact]
		public void ActivitiesShowWhichRewardsWereClaimed()
		{
			ServerUser me = Boot();
			IGetActivitysService list = IGetActivitysService.CreateService();
			Succeeds(list, c => list.StartService(c));
			Assert.Equal(2, list.activityList.Count);
			int silver = me.Silver;
			IGetActivityRewardService claim = IGetActivityRewardService.CreateService();
			Succeeds(claim, c => claim.StartService(c, list.activityList[0].ID));
			Assert.Equal(silver + list.activityList[0].Amount, me.Silver);
			IGetUserActsStatesService states = IGetUserActsStatesService.CreateService();
			// The states service updates isGot on the same list objects that the claim used.
			Succeeds(states, c => states.StartService(c, list.activityList));
			Assert.True(list.activityList[0].isGot);
			Assert.False(list.activityList[1].isGot);
		}

		[Fact]
		public void ServerErrorReachesFailedEventAfterTheRollback()
		{
			ServerUser me = Boot();
			// Zero energy with EnergyAt set to now leaves no time for a refill. The client still
			// shows the booted energy, as asserted next.
			me.Energy = 0;
			me.EnergyAt = DateTime.UtcNow;
			Assert.NotEqual(0, Energy.Instance.Amount);
			IStartMatchAgainstCpuService start = IStartMatchAgainstCpuService.CreateService();
			Assert.Equal(WebServiceErrorCodes.NotEnoughCurrency, Fails(start, c => start.StartService(c, new List<BoostType>())));
			// After the failure, the client's energy has been brought down to the server's 0.
			Assert.Equal(0, Energy.Instance.Amount);
		}

		[Fact]
		public void ReplyLaterThanTheTimeoutFailsAndIsDropped()
		{
			Boot();
			// The timeout is one second and replies are delayed by 500 ms. The test expects the
			// failure within 500 ms and no late update afterwards.
			MainConfig.Instance.serviceTimeoutSeconds = 1;
			Game.Server.ReplyDelay = TimeSpan.FromMilliseconds(500);
			try
			{
				var cost = new ObtainEnergyRechargeCostService();
				Stopwatch clock = Stopwatch.StartNew();
				Assert.Equal(WebServiceErrorCodes.LocalerrorInvalidResults, Fails(cost, c => cost.StartService(c)));
				Assert.True(clock.ElapsedMilliseconds < 500);
				// The test steps past 800 ms so the delayed reply has had time to arrive; Info
				// must stay null.
				Game.StepUntil(() => clock.ElapsedMilliseconds > 800);
				Assert.Null(cost.Info);
			}
			finally
			{
				// The delay is reset even when an assertion throws, so later tests do not get slow
				// replies.
				Game.Server.ReplyDelay = TimeSpan.Zero;
			}
		}

		[Fact]
		public void StoreReceiptGrantsCoinsOnlyOnceMarkedPaid()
		{
			ServerUser me = Boot();
			int gold = me.Gold;
			var refused = new BuyCurrencyService();
			Hashtable receipt = new Hashtable { { "orderId", "order-1" }, { "purchaseToken", "token-1" }, { "pack", "GoldPack1" } };
			// The receipt's token is not marked paid, so the server refuses it and gold stays the
			// same on both sides.
			Assert.Equal(WebServiceErrorCodes.PurchaseNotVerified, Fails(refused, c => refused.StartService(c, IAPPlatformID.GooglePlay, receipt)));
			Assert.Equal(gold, me.Gold);
			Assert.Equal(gold, GlobalParams.Instance.GoldCoins);

			// Only "token-2" is marked paid, so the second receipt uses it with a new order id.
			Game.Server.MarkReceiptPaid("token-2");
			var paid = new BuyCurrencyService();
			receipt = new Hashtable { { "orderId", "order-2" }, { "purchaseToken", "token-2" }, { "pack", "GoldPack1" } };
			Succeeds(paid, c => paid.StartService(c, IAPPlatformID.GooglePlay, receipt));
			Assert.True(me.Gold > gold);
			Assert.Equal(me.Gold, GlobalParams.Instance.GoldCoins);
		}
	}
}
