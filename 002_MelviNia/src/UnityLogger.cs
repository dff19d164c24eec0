using MelviNia.Config;
using MelviNia.GameSimulation;
using MelviNia.Utils;
using UnityEngine;

/// <summary>
/// This class must be instanced in Unity to allow debugging of Shared game logic.
/// <para/>
/// REMEMBER TO CLEAR IT AFTER THE GAME MODE IS OVER!
/// </summary>
public class UnityLogger : ILogger
{
    /// <summary>
    /// This field is static, so every UnityLogger instance reads and writes the same simulator
    /// through Sim.
    /// </summary>
    private static GameSimulator sim;

    public GameSimulator Sim
    {
        get { return sim; }
        set { sim = value; }
    }

    public void Log(object message)
    {
        // This overload is never suppressed.
        Debug.Log(message);
    }

    public void Log(object message, SupressedLogConfigKey suppressType)
    {
        LogS(message, suppressType);
    }

    /// <summary>
    /// This is static so shared code can log without an instance. Suppressed keys return before
    /// anything is logged.
    /// </summary>
    public static void LogS(object message, SupressedLogConfigKey suppressType)
    {
        if (DebugOptions.Instance.logs.IsLogSupressed(suppressType))
        {
            return;
        }

        Debug.Log(message);
    }
}
