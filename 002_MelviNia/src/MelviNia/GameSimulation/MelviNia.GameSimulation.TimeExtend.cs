/*
 * Power-up type ExtendTime that affects no player. Its use always reports success without the
 * usual checks.
 */
using System.Xml.Serialization;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class TimeExtend : PowerUp
	{
		public TimeExtend(GameSimulator gameSim) : base(gameSim)
		{
			type = PowerUpType.ExtendTime;
			userType = PowerUpUser.Nobody;
		}

		/// <summary>
		/// This skips the cooldown check, logging and OnActivated, so the cooldown is never
		/// started.
		/// </summary>
		public override bool TryUse(SimPlayer _player)
		{
			return true;
		}

		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);
		}
	}
}
