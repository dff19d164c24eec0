/*
 * Provides an on-screen debug panel that fires each game web service with fixed sample arguments
 * and logs the outcome. Start builds one instance per service, then AddCallBacks wires every
 * instance's success and failure events to the same two handlers. A button handler stores its
 * service in clickedService before calling StartService. ServiceSucceded then prints the Info
 * container of whatever clickedService holds at that moment, so with several requests in flight
 * the printout follows the last button pressed. Failures log only the error text.
 */
using System.Collections;
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;

public class ServiceTestManager : MonoBehaviour 
{
	/// <summary>
	/// Holds the last service a button launched. The shared success handler reads it, so it is set
	/// before StartService in case success is reported during that call. It is null until the first
	/// button with a service is pressed.
	/// </summary>
	private ServiceBase clickedService;

	private IStartMatchAgainstCpuService startMatch;
	private IReportMatchResultsService reportMatchResult;
	private IStoryProgressService storyProgress;
	/// <summary>
	/// A second, independent instance of the same service type as startMatch, made by its own
	/// CreateService call. The MatchCpu button uses this one.
	/// </summary>
	private IStartMatchAgainstCpuService matchCpu;
	private IStartMatchAgainstPlayerService matchPlayer;
	private IGetTeamInfoService teamInfo;
	private IObtainPlayForCashInfoService playForCashRewards;
	private BuyCurrencyService buyCurrency;
	private ISessionStartService startSession;
	private ObtainSyncDataService syncDataService;
	private BuyEnergyService buyEnergyService;
	private IUpdateTeamMemberService updateTeamMemberService;
	private IGetTeamInfoService getTeamInfo;
	private GetChallengesService getChallengesService;
	private ResetStoryProgressService resetStory;
	private UpgradeStoryProgressService upgradeStory;
	private DeleteAllUserCurrenciesService deleteCurrencies;
	private GetStatsLevelInfoService statsLevelInfo;
	private IObtainProductListService obtainProductList;
	private ClaimPreviousChallengeRewardService claimRewardService;
	private IUpdateTeamDataService updateTeamDataService;
	private RegisterUserService registerUserService;
	private RegisterPurchaseService registerPurchaseService;
	private ObtainEnergyRechargeCostService obtainEnergyRechargeCostService;
	private GetOpponentService opponentService;
	private ChangeLoginStateService loginStateService;
	private GetLeaderBoardService leaderBoardService;

	// Use this for initialization
	void Start ()
	{
		// Every service is created with the same true argument. Some fields get a factory result
		// through CreateService. Others are given a concrete subclass, such as
		// OnlineSessionStartService, OnlineGetOpponentService or OnlineChangeLoginStateService,
		// typed as its broader service field.
		startMatch				= IStartMatchAgainstCpuService.CreateService(true);
		reportMatchResult		= IReportMatchResultsService.CreateService(true);
		storyProgress			= IStoryProgressService.CreateService(true);
		matchCpu				= IStartMatchAgainstCpuService.CreateService(true);
		matchPlayer				= IStartMatchAgainstPlayerService.CreateService(true);
		teamInfo				= IGetTeamInfoService.CreateService(true);
		playForCashRewards		= IObtainPlayForCashInfoService.CreateService(true);
		buyCurrency				= new BuyCurrencyService(true);
		startSession			= new OnlineSessionStartService(true);
		syncDataService			= new ObtainSyncDataService(true);
		buyEnergyService		= new BuyEnergyService(true);
		updateTeamMemberService = IUpdateTeamMemberService.CreateService(true);
		getTeamInfo				= IGetTeamInfoService.CreateService(true);
		getChallengesService	= new GetChallengesService(true);

		resetStory				= new ResetStoryProgressService(true);
		upgradeStory			= new UpgradeStoryProgressService(true);
		deleteCurrencies		= new DeleteAllUserCurrenciesService(true);
		statsLevelInfo			= new GetStatsLevelInfoService(true);
		obtainProductList		= IObtainProductListService.CreateService(true);
		claimRewardService		= new ClaimPreviousChallengeRewardService(true);
		updateTeamDataService	= IUpdateTeamDataService.CreateService(true);
		registerUserService		= new RegisterUserService(true);
		registerPurchaseService = new RegisterPurchaseService(true);
		obtainEnergyRechargeCostService = new ObtainEnergyRechargeCostService(true);
		opponentService = new OnlineGetOpponentService(true);
		loginStateService = new OnlineChangeLoginStateService(true);
		leaderBoardService		= new GetLeaderBoardService(true);

		// Subscriptions run only after every field is assigned, because adding a handler to an
		// event on a null field would throw a NullReferenceException.
		AddCallBacks();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Immediate-mode GUI that is redrawn on every GUI event. GUI.Button returns true only on the
	/// event that completes a click, so each press sends one request. Buttons sit in two columns at
	/// x 20 and x 180, stepping about 30 pixels down.
	/// </summary>
	void OnGUI()
	{
		// The box is only a background; the buttons use screen coordinates, not coordinates
		// relative to it.
		GUI.Box(new Rect(10, 10, 320, 580), "Services");

		if ( GUI.Button( new Rect( 20, 130, 140, 20 ), "StartMatch" ) )
		{
		}
		
		if ( GUI.Button( new Rect( 20, 160, 140, 20 ), "ReportMatchResult" ) )
		{
			clickedService = reportMatchResult;

			// Sample report: a 2-0 result with one GoldenGoal special power-up activation added to
			// the parameters' list.
			MatchResultServiceParameters parameters = new MatchResultServiceParameters();
			parameters.goalsPlayerTeam = 2;
			parameters.goalsRivalTeam = 0;

			SpecialPowerUpUsage powerUpUsage = new SpecialPowerUpUsage();
			powerUpUsage.specialPowerUp = SpecialPowerUpType.GoldenGoal;
			powerUpUsage.activationCount = 1;
			parameters.specialPowerUpsUsed.Add(powerUpUsage);

			reportMatchResult.StartService(this, parameters);
		}
		
		if ( GUI.Button( new Rect( 20, 190, 140, 20 ), "StoryProgress" ) )
		{
			clickedService = storyProgress;
			storyProgress.StartService(this);
		}
		if ( GUI.Button( new Rect( 20, 220, 140, 20 ), "MatchCpu" ) )
		{
			clickedService = matchCpu;
			// The CPU match is started with three boosts, while MatchPlayer below passes an empty
			// list.
			List<BoostType> boosts = new List<BoostType>();
			boosts.Add(BoostType.DoubleShooting);
			boosts.Add(BoostType.DoubleSkills);
			boosts.Add(BoostType.DoubleSpeed);
			matchCpu.StartService(this, boosts);
		}
		if ( GUI.Button( new Rect( 20, 250, 140, 20 ), "MatchPlayer" ) )
		{
			clickedService = matchPlayer;
			matchPlayer.StartService(this, new List<BoostType>());
		}
		if ( GUI.Button( new Rect( 20, 280, 140, 20 ), "GetTeamInfo" ) )
		{
			clickedService = teamInfo;
			teamInfo.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 20, 310, 140, 20 ), "PlayForCashInfo" ) )
		{
			clickedService = playForCashRewards;
			playForCashRewards.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 20, 340, 140, 20 ), "BuyCurrency" ) )
		{
			clickedService = buyCurrency;
			Hashtable ht = new Hashtable();
			ht.Add("pack", "co.talvania.sssoccer.GoldPack1");
			// Buy request for a single pack identifier under the StoreKit platform, passed in a
			// Hashtable under the key pack.
			buyCurrency.StartService(this, IAPPlatformID.StoreKit, ht);
		}
		
		if ( GUI.Button( new Rect( 20, 370, 140, 20 ), "StartSession" ) )
		{
			clickedService = startSession;
			startSession.StartService(this, "m1");
		}
		
		if ( GUI.Button( new Rect( 20, 400, 140, 20 ), "GetSyncData" ) )
		{
			clickedService = syncDataService;
			// Sync data is requested for StoreKit, the same platform BuyCurrency uses.
			syncDataService.StartService(this, IAPPlatformID.StoreKit);
		}
		
		if ( GUI.Button( new Rect( 20, 430, 140, 20 ), "BuyEnergy" ) )
		{
			clickedService = buyEnergyService;
			buyEnergyService.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 100, 140, 20 ), "UpdateTeamMember" ) )
		{
			clickedService = updateTeamMemberService;
			// Sends an empty string as the first argument and m2 as the second.
			updateTeamMemberService.StartService(this, string.Empty, "m2");
		}
		
		if ( GUI.Button( new Rect( 180, 130, 140, 20 ), "GetUserTeam" ) )
		{
			clickedService = getTeamInfo;
			getTeamInfo.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 160, 140, 20 ), "GetChallenges" ) )
		{
			clickedService = getChallengesService;
			
			// Five identifier strings are requested in one call, and the list is rebuilt on every
			// click.
			var championships = new List<string>();
			championships.Add("m2");
			championships.Add("m3");
			championships.Add("f1");
			championships.Add("f2");
			championships.Add("f3");
			
			getChallengesService.StartService(this, championships);
		}
		
		if ( GUI.Button( new Rect( 180, 190, 140, 20 ), "ResetStoryProgress" ) )
		{
			clickedService = resetStory;
			resetStory.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 220, 140, 20 ), "UpgradeStoryProgress" ) )
		{
			clickedService = upgradeStory;
			upgradeStory.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 250, 140, 20 ), "DeleteAllCUrrencies" ) )
		{
			clickedService = deleteCurrencies;
			deleteCurrencies.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 280, 140, 20 ), "StatsLevelInfo" ) )
		{
			clickedService = statsLevelInfo;
			statsLevelInfo.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 310, 140, 20 ), "GetProductList" ) )
		{
			clickedService = obtainProductList;
			// The product list is requested for GenderType.Male only.
			obtainProductList.StartService(this, GenderType.Male);
		}
		
		if ( GUI.Button( new Rect( 180, 340, 140, 20 ), "ClaimPreviousReward" ) )
		{
			clickedService = claimRewardService;
			claimRewardService.StartService(this, "m1");
		}
		
		if ( GUI.Button( new Rect( 180, 370, 140, 20 ), "UpdateTeamData" ) )
		{
			clickedService = updateTeamDataService;
			// Sends a fixed string and the integer 2 on every click.
			updateTeamDataService.StartService(this, "los putas", 2);
		}
		
		if ( GUI.Button( new Rect( 180, 400, 140, 20 ), "RegisterUser" ) )
		{
			clickedService = registerUserService;
			registerUserService.StartService(this);
		}
		
		if ( GUI.Button( new Rect( 180, 440, 140, 20 ), "RegisterPurchase" ) )
		{
			clickedService = registerPurchaseService;
			Hashtable ht = new Hashtable();
			// Fixed sample purchase record in which every field is a literal. Numbers go into the
			// Hashtable boxed as int and text as string, so the service receives mixed value types
			// per key.
			ht.Add("naid", 23560326);
			ht.Add("receipt", "a_receipt_data");
			ht.Add("mobileid", "uioasduiasdu");
			ht.Add("platform", "itunes");
			ht.Add("localcents", 500);
			ht.Add("localcurrency", "USD");
			ht.Add("igc", 50);
			ht.Add("igctype", "soft");
			ht.Add("transactionid", "asdsad123123");
			ht.Add("locale", "US");
			ht.Add("lang", "en");
			ht.Add("ordertype", "payment");
			registerPurchaseService.StartService(this, ht);
		}
		
		if ( GUI.Button( new Rect( 180, 480, 140, 20 ), "ObtainEnergyRechargeCost" ) )
		{
			clickedService = obtainEnergyRechargeCostService;
			obtainEnergyRechargeCostService.StartService(this);
		}

		if ( GUI.Button( new Rect( 20, 480, 140, 20 ), "Get Opponent PvP") )
		{
			clickedService = opponentService;
			Hashtable ht = new Hashtable();
			// Both ids are fixed sample strings, so the same values are sent on every click.
			ht.Add("lastOpponent", "5f6b91b8-892d-4b15-866b-458fd19fd69b");
			ht.Add("brainzid", "d2102606-c349-4926-8d6f-7c80881f2a5b");

			opponentService.StartService(this, ht);
		}

		if ( GUI.Button( new Rect( 20, 520, 140, 20 ), "Change Login State") )
		{
			clickedService = loginStateService;
			Hashtable ht = new Hashtable();
			ht.Add("brainzid", "54846d69-ff87-4625-8aa9-44dce67bca68");
			// The state value is sent as the string 0, not as an integer.
			ht.Add("state", "0");

			loginStateService.StartService(this, ht);
		}

		if ( GUI.Button( new Rect( 20, 560, 140, 20 ), "Get Leader Board") )
		{
			clickedService = leaderBoardService;
			Hashtable ht = new Hashtable();
			// The value for last is the integer 0 on every request.
			ht.Add("last", 0);

			leaderBoardService.StartService(this, ht);
		}
	}
	
	/// <summary>
	/// All 27 services report to the same two handlers, so the handlers cannot tell which service
	/// raised an event and rely on clickedService instead. This runs once, from Start; calling it
	/// again would attach the handlers twice and print each result twice.
	/// </summary>
	private void AddCallBacks()
	{
		startMatch.SucceededEvent			+= ServiceSucceded;
		startMatch.FailedEvent				+= ServiceFailed;
		reportMatchResult.SucceededEvent	+= ServiceSucceded;
		reportMatchResult.FailedEvent		+= ServiceFailed;
		storyProgress.SucceededEvent		+= ServiceSucceded;
		storyProgress.FailedEvent			+= ServiceFailed;
		matchCpu.SucceededEvent				+= ServiceSucceded;
		matchCpu.FailedEvent				+= ServiceFailed;
		matchPlayer.SucceededEvent			+= ServiceSucceded;
		matchPlayer.FailedEvent				+= ServiceFailed;
		teamInfo.SucceededEvent				+= ServiceSucceded;
		teamInfo.FailedEvent				+= ServiceFailed;
		playForCashRewards.SucceededEvent	+= ServiceSucceded;
		playForCashRewards.FailedEvent		+= ServiceFailed;
		buyCurrency.SucceededEvent			+= ServiceSucceded;
		buyCurrency.FailedEvent				+= ServiceFailed;
		startSession.SucceededEvent			+= ServiceSucceded;
		startSession.FailedEvent			+= ServiceFailed;
		syncDataService.SucceededEvent		+= ServiceSucceded;
		syncDataService.FailedEvent			+= ServiceFailed;
		buyEnergyService.SucceededEvent		+= ServiceSucceded;
		buyEnergyService.FailedEvent		+= ServiceFailed;
		updateTeamMemberService.SucceededEvent += ServiceSucceded;
		updateTeamMemberService.FailedEvent += ServiceFailed;
		getTeamInfo.SucceededEvent					+= ServiceSucceded;
		getTeamInfo.FailedEvent						+= ServiceFailed;
		getChallengesService.SucceededEvent			+= ServiceSucceded;
		getChallengesService.FailedEvent			+= ServiceFailed;
		resetStory.SucceededEvent					+= ServiceSucceded;
		resetStory.FailedEvent						+= ServiceFailed;
		upgradeStory.SucceededEvent					+= ServiceSucceded;
		upgradeStory.FailedEvent					+= ServiceFailed;
		deleteCurrencies.SucceededEvent				+= ServiceSucceded;
		deleteCurrencies.FailedEvent				+= ServiceFailed;
		statsLevelInfo.SucceededEvent				+= ServiceSucceded;
		statsLevelInfo.FailedEvent					+= ServiceFailed;
		obtainProductList.SucceededEvent			+= ServiceSucceded;
		obtainProductList.FailedEvent				+= ServiceFailed;
		claimRewardService.SucceededEvent			+= ServiceSucceded;
		claimRewardService.FailedEvent				+= ServiceFailed;
		updateTeamDataService.SucceededEvent		+= ServiceSucceded;
		updateTeamDataService.FailedEvent			+= ServiceFailed;
		registerUserService.SucceededEvent			+= ServiceSucceded;
		registerUserService.FailedEvent				+= ServiceFailed;
		registerPurchaseService.SucceededEvent		+= ServiceSucceded;
		registerPurchaseService.FailedEvent			+= ServiceFailed;
		obtainEnergyRechargeCostService.SucceededEvent += ServiceSucceded;
		obtainEnergyRechargeCostService.FailedEvent += ServiceFailed;
		opponentService.SucceededEvent += ServiceSucceded;
		opponentService.FailedEvent += ServiceFailed;
		loginStateService.SucceededEvent += ServiceSucceded;
		loginStateService.FailedEvent += ServiceFailed;
		leaderBoardService.SucceededEvent += ServiceSucceded;
		leaderBoardService.FailedEvent += ServiceFailed;
	}
	
	/// <summary>
	/// Prints the Info container of the most recently clicked service. This matches the completed
	/// request only when one request is outstanding.
	/// </summary>
	private void ServiceSucceded()
	{
		clickedService.Info.PrintContainer();
	}
	
	/// <summary>
	/// Logs only the error text; the WebServiceErrorCodes value is not printed.
	/// </summary>
	private void ServiceFailed(WebServiceErrorCodes code, string error)
	{
		Debug.Log(error);
	}
}
