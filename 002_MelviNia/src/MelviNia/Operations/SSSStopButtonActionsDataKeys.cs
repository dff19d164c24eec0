/*
 * Byte key naming the single PlayerActorNr entry in stop-button-actions operation data.
 */
using MelviNia.GameSimulation;

namespace MelviNia.Operations
{
    public enum SSSStopButtonActionsDataKeys : byte
    {
        /// <summary>
        ///     PlayerActorNr
        /// </summary>
        PlayerActorNr = 1,
    }
}
