/*
 * Reads string values by key name, optionally from a named file.
 */
using MelviNia.Config;

namespace MelviNia.Utils
{
    public interface IConfigFile
    {
        string ReadString(string keyName);

        string ReadString(string keyName, string fileName);
    }
}
