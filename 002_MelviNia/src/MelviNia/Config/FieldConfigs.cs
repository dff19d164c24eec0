/*
 * Serializable field and goal dimensions; the goal properties place the two goals on the z axis at
 * minus and plus half the field length, so the field is centred on the origin.
 */
using System;
using MelviNia.Maths;

namespace MelviNia.Config
{
	[Serializable]
	public class FieldConfigs
	{
		public float FieldLength = 26.4f;
		public float FieldWidth = 19.5f;
		public float GoalWidth = 3.3f;
		public float GoalHeight = 2.0f;
		public float GoalWide = 1f;
		public float GoalPostRaduis = 0.075f;
		
		// get default positions. [TRICK] the field position should be 0,0  
		public Vector LeftGoalPos
		{
			// With the default length of 26.4 this gives z = -13.2; a new Vector is built on every
			// read.
			get { return new Vector(0, 0, -FieldLength/2f); } 
		}
		
		public Vector RightGoalPos
		{
			get { return new Vector(0, 0, FieldLength/2f); }
		}
	}
}
