/*
 * Byte key naming the single PlayerActorNr entry in start-kick operation data.
 */
using MelviNia.GameSimulation;

namespace MelviNia.Operations
{
    public enum SSSStartKickDataKeys : byte
    {
        /// <summary>
        ///     PlayerActorNr
        /// </summary>
        PlayerActorNr = 1,
    }
}
