/*
 * Byte keys for ready-tackle operation data; only PlayerActorNr is defined.
 */
using MelviNia.GameSimulation;

namespace MelviNia.Operations
{
    public enum SSSReadyTackleDataKeys : byte
    {
        /// <summary>
        ///     PlayerActorNr
        /// </summary>
        PlayerActorNr = 1,
    }
}
