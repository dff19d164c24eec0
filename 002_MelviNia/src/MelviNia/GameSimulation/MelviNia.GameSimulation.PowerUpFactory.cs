/*
 * Builds the concrete power-up object for a PowerUpType, bound to the given simulator.
 */
using System.Xml.Serialization;

namespace MelviNia.GameSimulation
{
	public static class PowerUpFactory
	{
		/// <summary>
		/// Each case returns a fresh instance. ExtendTime maps to TimeExtend. An unlisted type is
		/// logged and returns null, which callers must handle.
		/// </summary>
		public static PowerUp CreateObject(PowerUpType type, GameSimulator gameSim)
		{
			PowerUp ret = null;
			switch (type)
			{

				case PowerUpType.Unreachable: ret = new Unreachable(gameSim);
				break;

				case PowerUpType.TheWall: ret = new TheWall(gameSim);
				break;

				case PowerUpType.TheChosenOne: ret = new TheChosenOne(gameSim);
				break;

				case PowerUpType.PinBall: ret = new PinBall(gameSim);
				break;

				case PowerUpType.OilyMess: ret = new OilyMess(gameSim);
				break;

				case PowerUpType.Taken: ret = new Taken(gameSim);
				break;

				case PowerUpType.DrivenBy: ret = new DrivenBy(gameSim);
				break;

				case PowerUpType.GoldenGoal: ret = new GoldenGoal(gameSim);
				break;

				case PowerUpType.ExtendTime: ret = new TimeExtend(gameSim);
				break;

				default: gameSim.Logger.Log("ERROR: Special move type not found in factory: " + type);
					break;
			}

			return ret;
		}
	}
}
