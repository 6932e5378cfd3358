/*
 * Keeps one static table mapping five display names from the string table to the connection mode
 * each supports; every entry here is DockOrUSB.
 */
using App.Text;
using AWCCPackageEligibility;
using System.Collections.Generic;

namespace DisplayDetection
{
    internal class ConnectionModeCatalog
    {
        /// <summary>
        /// Keys are the same table entries as the DeviceModelCatalog keys; a duplicate key would
        /// make the type initializer throw.
        /// </summary>
        public static Dictionary<string, SupportedConnectionModes> ConnectionModes = new Dictionary<string, SupportedConnectionModes>
        {
            {
                StringTable.GetString21(),
                SupportedConnectionModes.DockOrUSB
            },
            {
                StringTable.GetString31(),
                SupportedConnectionModes.DockOrUSB
            },
            {
                StringTable.GetString44(),
                SupportedConnectionModes.DockOrUSB
            },
            {
                StringTable.GetString54(),
                SupportedConnectionModes.DockOrUSB
            },
            {
                StringTable.GetString64(),
                SupportedConnectionModes.DockOrUSB
            }
        };
    }
}
