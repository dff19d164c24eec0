using MelviNia.GameSimulation;

namespace MelviNia.Operations
{
    /// <summary>
    /// Keys are byte values starting at 1; keep each number stable once in use.
    /// </summary>
    public enum SSSReadySkillDataKeys : byte
    {
        /// <summary>
        ///     PlayerActorNr
        /// </summary>
        PlayerActorNr = 1,

        /// <summary>
        ///     SkillNumber
        /// </summary>
        SkillNumber = 2,

        /// <summary>
        ///     IsLocked
        /// </summary>
        IsLocked = 3
    }
}
