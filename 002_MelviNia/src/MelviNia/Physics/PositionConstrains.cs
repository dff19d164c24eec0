/*
 * Pins chosen axes of a position to fixed values; BaseCollider.SetPosition passes each new
 * position through GetConstrainedPosition, so a pinned axis stays put during movement.
 */
using MelviNia.Maths;

namespace MelviNia.Physics
{
	public class PositionConstrains
	{
		public bool xAxisConstrained = false;
		public float xAxisConstrainedValue;
		
		public bool yAxisConstrained = false;
		public float yAxisConstrainedValue;
			
		public bool zAxisConstrained = false;
		public float zAxisConstrainedValue;
		
		public PositionConstrains() 
		{
			
		}
		
		public Vector GetConstrainedPosition(Vector position)
		{
			var newPosition = position;
			
			// Each axis is checked on its own: (1,2,3) with only y pinned to 0 gives (1,0,3), and
			// with no flags set the input comes back unchanged.
			if(xAxisConstrained)
				newPosition.x = xAxisConstrainedValue;
			
			if(yAxisConstrained)
				newPosition.y = yAxisConstrainedValue;
			
			if(zAxisConstrained)
				newPosition.z = zAxisConstrainedValue;
			
			return newPosition;
		}
	}
}
