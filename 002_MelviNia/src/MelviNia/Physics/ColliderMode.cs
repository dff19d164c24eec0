/*
 * Tells colliders that block movement (0) apart from trigger colliders (1).
 */
namespace MelviNia.Physics
{
    public enum ColliderMode
    {
        Block = 0,
        Trigger = 1
    }
}
