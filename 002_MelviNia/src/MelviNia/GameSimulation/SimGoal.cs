// Goal class.
//
using MelviNia.Maths;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{

    [System.Serializable]
    public class SimGoal : SimObject
    {
        #region private fields

        private AABoxCollider goalTrigger;
        private CylinderCollider postLeft;
        private CylinderCollider postRight;

        private GoalPosition position;

        #endregion

        #region constructors

        public SimGoal(GameSimulator _gameSimulator, GoalPosition pos) : base(_gameSimulator, SimObject.SimObjectType.Goal) 
        {
            position = pos;
        }

        #endregion

        #region properties

        public AABoxCollider GoalTrigger { get { return goalTrigger; } }
        public GoalPosition Position { get { return position; } }

        #endregion

        #region public methods

        /// <summary>
        /// Builds one trigger box past the end line and two posts. The left goal sits on the
        /// negative z side and the right goal on the positive side, with mirrored coordinates.
        /// </summary>
        public void GenerateColliders()
        {
            float goalWidth = GameSim.Config.field.GoalWidth;
            float goalHeight = GameSim.Config.field.GoalHeight;
            float goalWide = GameSim.Config.field.GoalWide;
            float goalPostRaduis = GameSim.Config.field.GoalPostRaduis;

            //Create collider for goal trigger.
            float halfGoalWidth = goalWidth / 2;
            // The trigger starts two ball radii beyond half the field length. For example, a
            // length of 100 and a ball radius of 0.5 give 51.
            float halfFieldlength = GameSim.Config.field.FieldLength / 2 + GameSim.Config.ball.Radius * 2;

            // The posts stand a quarter of the goal depth inside the trigger's start. For example,
            // 51 minus 4/4 gives 50, and with a post radius of 0.2 the left goal's posts sit at z
            // -49.8.
            float dist = halfFieldlength - goalWide / 4;

            if (position == GoalPosition.Left)
            {
                // The box spans the goal width in x, height 0 to goalHeight in y, and goalWide in
                // depth beyond halfFieldlength.
                goalTrigger = new GoalTrigger(new Vector(-halfGoalWidth,
                                          0,
                                          -halfFieldlength),
                                          new Vector(halfGoalWidth,
                                          goalHeight,
                                          -halfFieldlength - goalWide),
                                          true,
                                          ColliderMode.Trigger, position);

                GenerateGoalPost(-dist + goalPostRaduis);
            }
            else
            {
                goalTrigger = new GoalTrigger(new Vector(-halfGoalWidth,
                                          0,
                                          halfFieldlength),
                                          new Vector(halfGoalWidth,
                                          goalHeight,
                                          halfFieldlength + goalWide),
                                          true,
                                          ColliderMode.Trigger, position);

                GenerateGoalPost(dist - goalPostRaduis);
            }


            GameSim.PhysicsSimulator.AddCollider(goalTrigger);
            // The trigger's owner is a SimGoalTrigger wrapper rather than the goal itself, so its
            // collisions report the GoalTrigger type while still reaching the goal through Goal.
            goalTrigger.SimData = new SimGoalTrigger(gameSimulator, this);         
        }

        private void GenerateGoalPost(float dist)
        {           
            float goalWidth = GameSim.Config.field.GoalWidth;
            float goalHeight = GameSim.Config.field.GoalHeight;
            float goalPostRaduis = GameSim.Config.field.GoalPostRaduis;

            // Posts are inset by their radius so their outer edge lines up with half the goal
            // width. For example, a width of 8 and a radius of 0.2 put them at x ±3.8.
            float postDist = goalWidth / 2 - goalPostRaduis;

            //Create left post
            postLeft = new CylinderCollider(goalHeight, goalPostRaduis, true, ColliderMode.Block);
            GameSim.PhysicsSimulator.AddCollider(postLeft);
            // Height is goalHeight/2 so the cylinder of height goalHeight stands on y 0. Each call
            // replaces postLeft and postRight.
            postLeft.Position = new Vector(postDist, goalHeight/2, dist);
            postLeft.SimData = this;

            //Create right posts   
            postRight = new CylinderCollider(goalHeight, goalPostRaduis, true, ColliderMode.Block);
            GameSim.PhysicsSimulator.AddCollider(postRight);
            postRight.Position = new Vector(-postDist, goalHeight / 2, dist);
            postRight.SimData = this;
        }

        #endregion

        #region subclasses

        /// <summary>
        /// Subclass to wrap a SimGoal to serve as an owner to trigger collisions
        /// </summary>
        public class SimGoalTrigger : SimObject
        {
            #region private fields

            /// <summary>
            /// The goal this wrapper stands for when its trigger is hit.
            /// </summary>
            private SimGoal goal;

            #endregion

            #region constructors

            public SimGoalTrigger(GameSimulator _gameSimulator, SimGoal goal) : base(_gameSimulator, SimObject.SimObjectType.GoalTrigger)
            {
                this.goal = goal;
            }

            #endregion

            #region properties

            public SimGoal Goal { get { return goal; } }

            #endregion
        }
        #endregion
    }
}
