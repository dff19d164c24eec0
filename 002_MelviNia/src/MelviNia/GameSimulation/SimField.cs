// Field class.
//
//
using MelviNia.Maths;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{

    [System.Serializable]
    public class SimField : SimObject
    {
        #region private fields

        SimWall simWall;
        SimGoal leftGoal;
        SimGoal rightGoal;

        #endregion

        #region constructors

        public SimField(GameSimulator _gameSimulator) : base(_gameSimulator, SimObject.SimObjectType.Field) { }

        #endregion

        #region properties

        public SimWall SimWall { get { return simWall; } }
        public SimGoal LeftGoal { get { return leftGoal; } }
        public SimGoal RightGoal { get { return rightGoal; } }

        #endregion

        /// <summary>
        /// Builds the whole pitch: the wall blocks, both goals, and one ground box, each added to
        /// the physics simulation.
        /// </summary>
        public override void OnConfigValuesUpdated()
        {
            float width = GameSim.Config.field.FieldWidth;
            float length = GameSim.Config.field.FieldLength;

            //Create collider for ground. It covers the field plus a border and lies just below height zero.

            float halfWidthPlusBorder = 2 + width / 2;
            // A border of 2 is added on each side. For example, a width of 60 and a length of 100
            // give half extents of 32 and 52.
            float halfLengthPlusBorder = 2 + length / 2;

            simWall = new SimWall(gameSimulator);
            simWall.GenerateColliders();

            leftGoal = new SimGoal(gameSimulator, GoalPosition.Left);
            leftGoal.GenerateColliders();

            rightGoal = new SimGoal(gameSimulator, GoalPosition.Right);
            rightGoal.GenerateColliders();


            // The ground box runs from y 0 down to -2 and covers x ±halfWidthPlusBorder and z
            // ±halfLengthPlusBorder.
            AABoxCollider AASurface = new AABoxCollider(new Vector(-halfWidthPlusBorder, 0, -halfLengthPlusBorder),
                                                        new Vector(halfWidthPlusBorder, -2, halfLengthPlusBorder),
                                                        true, ColliderMode.Block); 

            // Collisions with the ground report the field as their owner.
            AASurface.SimData = this;
            GameSim.PhysicsSimulator.AddCollider(AASurface);
        }
    }
}
