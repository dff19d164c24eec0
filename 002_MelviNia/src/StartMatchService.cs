/*
 * Shared base for match-start requests. Subclasses call CallService, which sends the user id
 * table, opponent id, match type and boost names, and their ProcessWebServiceResults fills info.
 * After success, this class applies the returned energy, power-up prices and coin balances. A
 * server error that carries rollback data restores energy from it.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;

public abstract class StartMatchService : ServiceBase {
	private const string SERVICE_CALL_STRING = "c=Game&f=startMatch&p=";

	public StartMatchService() {
	}

	public StartMatchService ( bool debugmode ) {
		debugMode = debugmode;
	}

	protected void CallService ( UnityEngine.MonoBehaviour caller, string opponentId, string matchType, List<BoostType> boosts ) {

		// Boosts are sent by enum name. An empty list still sends an empty boosts array.
		List<string> tmpBoosts = new List<string>();

		foreach(BoostType tmpBoost in boosts){
			tmpBoosts.Add( tmpBoost.ToString() );
		}

		System.Collections.Hashtable sendData = Helpers.UserIdTable;

		sendData.Add( "oppbrainzid", opponentId );
		sendData.Add( "matchtype", matchType );
		sendData.Add( "boosts", new System.Collections.ArrayList(tmpBoosts.ToArray()) );

		RequestOnlineService( caller, SERVICE_CALL_STRING, sendData );
	}

	/// <summary>
	/// This leaves info untouched, so subclasses must assign a MatchStartInformationBase or the
	/// sync step throws on the null cast result.
	/// </summary>
	protected override void ProcessWebServiceResults ( object results, string url ) {
		// Nothig to do here kids
	}

	protected override void SyncLocalDataWithWebServiceResults () {
		// In debugMode the reply is only printed; energy, power-ups and coins stay unchanged.
		if ( !debugMode ) {
			Energy.Instance.UpdateData( ((MatchStartInformationBase)info).energyInfo );
			
			foreach (SpecialPowerUpInfo _info in ((MatchStartInformationBase)info).specialPowerUpInfos.list) {

				MelviNia.GameSimulation.PowerUpType type;

				bool knownType = true;

				// Unknown types still assign type, which definite assignment requires, but
				// knownType=false keeps them from being applied.
				switch (_info.type){
				case SpecialPowerUpType.GoldenGoal:
					type = MelviNia.GameSimulation.PowerUpType.GoldenGoal;
					break;
				case SpecialPowerUpType.ExtendTime:
					type = MelviNia.GameSimulation.PowerUpType.ExtendTime;
					break;
				default:
					UnityEngine.Debug.LogWarning ("Unrecognized Special Power Up Type: " + _info.type);
                    type = MelviNia.GameSimulation.PowerUpType.GoldenGoal;
					knownType = false;
					break;
				}
				
				if (knownType) {
					UnityPowerUp powerUp = MatchGameManager.Instance.GetPowerUp (type);
					powerUp.SetAsPurchasable (_info.type, _info.costPerExecution, _info.coolDownTimeInSeconds);
				}
			}
			
			// Both coin balances are overwritten with the server's values rather than adjusted.
			GlobalParams.Instance.GoldCoins	  = CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, ((MatchStartInformationBase)info).userCurrency.list);
			GlobalParams.Instance.SilverCoins = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, ((MatchStartInformationBase)info).userCurrency.list);
		}
		else{
			((MatchStartInformationBase)info).PrintContainer();
		}
	}
	
	protected override void ProcessWebServiceRollbackData ( System.Collections.Hashtable rollbackData ) {
		// Local errors (no reply, timeout) carry no rollback data, so energy is left as it is.
		if ( rollbackData == null ) {
			return;
		}
		EnergyInfo _pure = new EnergyInfo();
		
		// A missing energy key loads an empty table, and the resulting EnergyInfo still replaces
		// the current energy data.
		_pure.LoadFromHashtable((System.Collections.Hashtable)Helpers.ReturnHashtableValue(rollbackData, "energy", new System.Collections.Hashtable()));
		
		Energy.Instance.UpdateData(_pure);
	}

}
