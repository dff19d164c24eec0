namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Bits of values changed since they were last sent.
	/// </summary>
	public class NetworkFlags
	{
		private ulong flags;

		public void TurnOnFlag(ulong flag)
		{
			flags |= flag;
		}

		/// <summary>
		/// Tells whether the bit is on and clears it.
		/// </summary>
		public bool UseFlag(ulong flag)
		{
			bool isOn = (flags & flag) != 0;
			flags &= ~flag;
			return isOn;
		}
	}
}
