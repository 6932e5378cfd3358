/*
 * Keeps a static table from five display names, taken from the string table, to the ids that count
 * as that display: nine, twelve, nine, nine and nine ids. A connected monitor matches when the
 * name decoded from its data equals a key and the id segment of its instance path equals one of
 * that key's ids, both compared in lower case. The keys are the same table entries
 * ConnectionModeCatalog uses, so a name in one table has its mode in the other.
 */
using App.Text;
using System.Collections.Generic;

namespace DisplayDetection
{
    /// <summary>
    /// Carries only static data, built once when the type is first touched.
    /// </summary>
    internal class DeviceModelCatalog
    {
        /// <summary>
        /// Each key is compared with the text DisplaySerialReader.ExtractSerial returns, and each
        /// list entry with the key GetConnectedDevices takes from the second backslash-separated
        /// path segment. The field is public and writable, so a change at run time affects every
        /// later check; a duplicate key would make the type initializer throw.
        /// </summary>
        public static Dictionary<string, List<string>> DeviceModels = new Dictionary<string, List<string>>
        {
            {
                StringTable.GetString21(),
                new List<string>
                {
                    StringTable.GetString22(),
                    StringTable.GetString23(),
                    StringTable.GetString24(),
                    StringTable.GetString25(),
                    StringTable.GetString26(),
                    StringTable.GetString27(),
                    StringTable.GetString28(),
                    StringTable.GetString29(),
                    StringTable.GetString30()
                }
            },
            {
                StringTable.GetString31(),
                new List<string>
                {
                    StringTable.GetString32(),
                    StringTable.GetString33(),
                    StringTable.GetString34(),
                    StringTable.GetString35(),
                    StringTable.GetString36(),
                    StringTable.GetString37(),
                    StringTable.GetString38(),
                    StringTable.GetString39(),
                    StringTable.GetString40(),
                    StringTable.GetString41(),
                    StringTable.GetString42(),
                    StringTable.GetString43()
                }
            },
            {
                StringTable.GetString44(),
                new List<string>
                {
                    StringTable.GetString45(),
                    StringTable.GetString46(),
                    StringTable.GetString47(),
                    StringTable.GetString48(),
                    StringTable.GetString49(),
                    StringTable.GetString50(),
                    StringTable.GetString51(),
                    StringTable.GetString52(),
                    StringTable.GetString53()
                }
            },
            {
                StringTable.GetString54(),
                new List<string>
                {
                    StringTable.GetString55(),
                    StringTable.GetString56(),
                    StringTable.GetString57(),
                    StringTable.GetString58(),
                    StringTable.GetString59(),
                    StringTable.GetString60(),
                    StringTable.GetString61(),
                    StringTable.GetString62(),
                    StringTable.GetString63()
                }
            },
            {
                StringTable.GetString64(),
                new List<string>
                {
                    StringTable.GetString65(),
                    StringTable.GetString66(),
                    StringTable.GetString67(),
                    StringTable.GetString68(),
                    StringTable.GetString69(),
                    StringTable.GetString70(),
                    StringTable.GetString71(),
                    StringTable.GetString72(),
                    StringTable.GetString73()
                }
            }
        };
    }
}
