/*
 * Byte bit mask choosing which collider kinds a collision test checks; combined members OR the
 * single-bit ones.
 */
namespace MelviNia.Physics
{
    public enum CollisionTestFlags : byte
    {
        /// <summary>
        /// 255 sets all eight bits, so it covers every flag.
        /// </summary>
        All = 255,
        OnlyDynamicBlocks = 1,
        OnlyStaticBlocks = 2,
        OnlyTriggers = 4,
        OnlyBlocks = OnlyDynamicBlocks | OnlyStaticBlocks,
        OnlyDynamicBlocksAndTriggers = OnlyDynamicBlocks | OnlyTriggers,
        OnlyStaticBlocksAndTriggers = OnlyStaticBlocks | OnlyTriggers,
    }
}
