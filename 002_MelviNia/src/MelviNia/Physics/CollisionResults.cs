/*
 * Holds one collision's outcome: the normal vector, the collider hit, and movePct.
 */
using MelviNia.Maths;

namespace MelviNia.Physics
{
    public struct CollisionResults
    {
        #region collision vars

        public Vector normal;
        public BaseCollider collider;
        public float movePct;

        #endregion
    }
}
