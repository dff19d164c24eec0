/*
 * Gathers every configuration section into one serializable object, read as in
 * config.field.FieldLength or config.ai.FormationPosXSize.
 */
using System;

namespace MelviNia.Config
{
	[Serializable]
	public class ConfigContainer
	{
		public AIConfigs ai; 
		public BallConfigs ball;
		public EncountersConfigs encounters;
		public FieldConfigs field;
		public GameSimulationConfigs gameSim;
		public HumanPlayerSimConfigs humanSim;
		public MatchSimulationConfigs matchSim;
		public PlayerConfigs player;
		public PowerUpConfigs specialMoves;
		public BoostConfig boost;
	}
}
