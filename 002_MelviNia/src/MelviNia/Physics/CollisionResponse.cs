/*
 * Chooses a collision reaction: None, Bounce or Slide; None is zero and default.
 */
namespace MelviNia.Physics
{
    public enum CollisionResponse
    {
        None = 0,
        Bounce = 1,
        Slide = 2
    }
}
