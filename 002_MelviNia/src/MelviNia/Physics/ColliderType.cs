/*
 * Lists collider shapes AABox, Sphere and Cylinder; Unknown is the zero default.
 */
using MelviNia.GameSimulation;
using MelviNia.Maths;

namespace MelviNia.Physics
{
    public enum ColliderType
    {
        Unknown,
        AABox,
        Sphere,
        Cylinder
    }
}
