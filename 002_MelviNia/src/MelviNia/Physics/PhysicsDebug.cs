using System;

namespace MelviNia.Physics
{
	/// <summary>
	/// Which colliders the debug drawing shows.
	/// </summary>
	[Serializable]
	public class PhysicsDebug
	{
		public bool drawAsleepColliders;
		public bool drawStaticBlocks;
		public bool drawDynamicBlocks;
		public bool drawTriggers;

		public bool IsDrawing
		{
			get { return drawAsleepColliders || drawStaticBlocks || drawDynamicBlocks || drawTriggers; }
		}
	}
}
