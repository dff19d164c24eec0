using MelviNia.Config;
using MelviNia.GameSimulation;
using MelviNia.Maths;

namespace MelviNia.Utils
{
	public static class Utils
	{
		/// <summary>
		/// Chance of a draw in any encounter.
		/// </summary>
		private const float DrawChance = 0.2f;

		/// <summary>
		/// Returns the received value, logging it when it differs from the current one.
		/// </summary>
		public static object LogValueChange(object received, int current, string label, ILogger logger)
		{
			if (!current.Equals(received))
				logger.Log(label + " changed from " + current + " to " + received, SupressedLogConfigKey.NetworkAdvanced);
			return received;
		}

		/// <summary>
		/// Rolls a duel. The player team's side comes first; each side weighs (level + 1) times its factor,
		/// and outside the draw chance a side wins in proportion to its weight.
		/// </summary>
		public static EncounterOutcome CalculateEncounterOutcome(float playerSideValue, float rivalSideValue, float playerSideFactor, float rivalSideFactor, GameSimulator sim)
		{
			float playerWeight = (playerSideValue + 1) * playerSideFactor;
			float rivalWeight = (rivalSideValue + 1) * rivalSideFactor;
			float playerWinChance = playerWeight + rivalWeight > 0 ? playerWeight / (playerWeight + rivalWeight) : 0.5f;

			float roll = (float)SimpleMath.randomNumber.NextDouble();
			EncounterOutcome outcome;
			if (roll < DrawChance)
				outcome = EncounterOutcome.Draw;
			else if ((roll - DrawChance) / (1 - DrawChance) < playerWinChance)
				outcome = EncounterOutcome.PlayerWins;
			else
				outcome = EncounterOutcome.RivalWins;

			sim.Logger.Log("Encounter " + playerSideValue + "x" + playerSideFactor + " against " + rivalSideValue + "x" + rivalSideFactor + ": " + outcome, SupressedLogConfigKey.Encounters);
			return outcome;
		}
	}
}
