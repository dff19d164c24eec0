/*
 * Logging contract holding a GameSimulator reference, with an overload taking a
 * SupressedLogConfigKey.
 */
using MelviNia.Config;
using MelviNia.GameSimulation;

namespace MelviNia.Utils
{
    public interface ILogger
    {
        GameSimulator Sim { get; set; }

        void Log(object message);

        void Log(object message, SupressedLogConfigKey suppressType);
    }
}
