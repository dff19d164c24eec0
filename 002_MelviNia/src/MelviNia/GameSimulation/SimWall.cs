// Wall class.
//
using MelviNia.Maths;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{

    [System.Serializable]
    public class SimWall : SimObject
    {
        #region constructors

        public SimWall(GameSimulator _gameSimulator) : base(_gameSimulator, SimObject.SimObjectType.Wall) { }

        #endregion

        #region public methods

        /// <summary>
        /// Adds blocking boxes that enclose the pitch. In these boxes x runs across the width, z
        /// along the length, and y is up, spanning -2 to 100 except above the goals. For example, a
        /// width of 60, a length of 100 and a goal width of 8 give halfGoal 4, halfWidth 30,
        /// halfWidthPlusBorder 32, halfLength 50 and halfLengthPlusBorder 52.
        /// </summary>
        public void GenerateColliders()
        {
            float goalHeight = GameSim.Config.field.GoalHeight;
            float width = GameSim.Config.field.FieldWidth;
            float length = GameSim.Config.field.FieldLength;            
            
            float halfGoal = (GameSim.Config.field.GoalWidth) / 2;                        

            float halfWidth = width / 2;
            float halfWidthPlusBorder = 2 + width / 2;

            float halfLength = length / 2;
            float halfLengthPlusBorder = 2 + length / 2;

            CreateColliderTopLeftSideScreen(halfGoal, halfWidthPlusBorder, halfLength, halfLengthPlusBorder);

            //Create collider for above the unit
            AABoxCollider AAAboveTheField = new AABoxCollider(new Vector(-halfGoal, goalHeight, -halfLengthPlusBorder),
                                                                new Vector(halfGoal, 100, -halfLength), 
                                                                true, ColliderMode.Block);
            // This box fills the goal mouth on the negative z end from goalHeight up to 100,
            // between z -halfLength and -halfLengthPlusBorder, so balls can only pass below the
            // bar.
            AAAboveTheField.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheField);

            //bottom part of left goal (bottom left side of the screen)
            CreateColliderBottomLeftSideScreen(halfGoal, halfWidthPlusBorder, halfLength, halfLengthPlusBorder);
            CreateColliderTopRightSideScreen(halfGoal, halfWidthPlusBorder, halfLength, halfLengthPlusBorder);

            //Create collider for above the unit
            AABoxCollider AAAboveTheField1 = new AABoxCollider(new Vector(-halfGoal, goalHeight, halfLengthPlusBorder),
                                                                new Vector(halfGoal, 100, halfLength),
                                                                true, ColliderMode.Block);
            // This is the same box above the goal mouth on the positive z end.
            AAAboveTheField1.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheField1);

            CreateColliderBottomRightSideScreen(halfGoal, halfWidthPlusBorder, halfLength, halfLengthPlusBorder);

            // The back walls of both goals are added after the surrounding blocks.
            CreateGoalCollider(goalHeight, halfGoal, halfLengthPlusBorder);

            // The side walls along both long edges are added last.
            CreateColliderTopSideScreen(halfWidth, halfWidthPlusBorder, halfLengthPlusBorder);
            CreateColliderBottomSideScreen(halfWidth, halfWidthPlusBorder, halfLengthPlusBorder);
        }

        private void CreateColliderTopLeftSideScreen(float halfGoal, float halfWidthPlusBorder, float halfLength, float halfLengthPlusBorder)
        {
            // This box covers x from -halfWidthPlusBorder to -halfGoal and z from
            // -2·halfLengthPlusBorder to -halfLength. With the example numbers, that is x -32 to
            // -4 and z -104 to -50.
            AABoxCollider AAAboveTheWalls = new AABoxCollider(new Vector(-halfWidthPlusBorder, -2, -halfLengthPlusBorder * 2),
                                                                new Vector(-halfGoal, 100, -halfLength),
                                                                true, ColliderMode.Block);
            AAAboveTheWalls.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheWalls);
        }

        private void CreateColliderTopRightSideScreen(float halfGoal, float halfWidthPlusBorder, float halfLength, float halfLengthPlusBorder)
        {
            // This box covers the same x range, -halfWidthPlusBorder to -halfGoal, but on the
            // positive z end, from halfLength to 2·halfLengthPlusBorder.
            AABoxCollider AAAboveTheWalls1 = new AABoxCollider(new Vector(-halfWidthPlusBorder, -2, halfLengthPlusBorder * 2),
                                                                new Vector(-halfGoal, 100, halfLength),
                                                                true, ColliderMode.Block);
            AAAboveTheWalls1.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheWalls1);
        }

        private void CreateColliderBottomLeftSideScreen(float halfGoal, float halfWidthPlusBorder, float halfLength, float halfLengthPlusBorder)
        {
            // This box covers x from halfGoal to halfWidthPlusBorder on the negative z end, beside
            // the other side of the goal mouth.
            AABoxCollider AAAboveTheWalls2 = new AABoxCollider(new Vector(halfGoal, -2, -halfLengthPlusBorder * 2),
                                                                new Vector(halfWidthPlusBorder, 100, -halfLength),
                                                                true, ColliderMode.Block);
            AAAboveTheWalls2.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheWalls2);
        }

        private void CreateGoalCollider(float goalHeight, float halfGoal, float halfLengthPlusBorder)
        {
            // Each back wall is 1 unit thick, ending at ±halfLengthPlusBorder and spanning the
            // goal width up to goalHeight. With the example numbers, the positive one spans z 51
            // to 52.
            AABoxCollider AAGoalTop = new AABoxCollider(new Vector(-halfGoal, -2, halfLengthPlusBorder),
                                                            new Vector(halfGoal, goalHeight, halfLengthPlusBorder - 1),
                                                            true, ColliderMode.Block);
            // The back walls set OtherBounceFactor to 0.3, while the other wall boxes leave it at
            // its default.
            AAGoalTop.OtherBounceFactor = 0.3f;
            AAGoalTop.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAGoalTop);

            AABoxCollider AAGoalTop1 = new AABoxCollider(new Vector(-halfGoal, -2, -halfLengthPlusBorder),
                                                            new Vector(halfGoal, goalHeight, -halfLengthPlusBorder + 1),
                                                            true, ColliderMode.Block);
            AAGoalTop1.OtherBounceFactor = 0.3f;
            AAGoalTop1.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAGoalTop1);
        }

        private void CreateColliderBottomRightSideScreen(float halfGoal, float halfWidthPlusBorder, float halfLength, float halfLengthPlusBorder)
        {
            // This box covers x from halfGoal to halfWidthPlusBorder on the positive z end.
            AABoxCollider AAAboveTheWalls3 = new AABoxCollider(new Vector(halfGoal, -2, halfLengthPlusBorder * 2),
                                                                new Vector(halfWidthPlusBorder, 100, halfLength),
                                                                true, ColliderMode.Block);
            AAAboveTheWalls3.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheWalls3);
        }

        private void CreateColliderBottomSideScreen(float halfWidth, float halfWidthPlusBorder, float halfLengthPlusBorder)
        {
            //Create collider for above the unit
            AABoxCollider AAAboveTheWalls4 = new AABoxCollider(new Vector(halfWidthPlusBorder * 2, -2, -halfLengthPlusBorder),
                                                                new Vector(halfWidth, 100, halfLengthPlusBorder),
                                                                true, ColliderMode.Block);
            // This box covers x from halfWidth to 2·halfWidthPlusBorder along the whole length
            // including the border. With the example numbers, that is x 30 to 64.
            AAAboveTheWalls4.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheWalls4);
        }

        private void CreateColliderTopSideScreen(float halfWidth, float halfWidthPlusBorder, float halfLengthPlusBorder)
        {
            //Create collider for above the unit
            AABoxCollider AAAboveTheWalls5 = new AABoxCollider(new Vector(-halfWidthPlusBorder * 2, -2, -halfLengthPlusBorder),
                                                                new Vector(-halfWidth, 100, halfLengthPlusBorder),
                                                                true, ColliderMode.Block);
            // This box mirrors the previous one on the negative x side, from
            // -2·halfWidthPlusBorder to -halfWidth.
            AAAboveTheWalls5.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AAAboveTheWalls5);
        }

        #endregion
    }
}
