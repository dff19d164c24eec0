/*
 * Possible encounter results: player wins, rival wins, draw, or DebugNone.
 */
namespace MelviNia.Utils
{
    public enum EncounterOutcome
    {
        PlayerWins,
        RivalWins,
        Draw,
        DebugNone
    }
}
