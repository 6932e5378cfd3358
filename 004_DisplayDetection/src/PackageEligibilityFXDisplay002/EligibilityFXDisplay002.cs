/*
 * Decides whether this package fits the machine by comparing the monitors
 * DisplayInfo.GetConnectedDevices finds with the two catalogs. IsPackageEligibleForSystem
 * refreshes the cached device map and records an error text; GetSupportedConnectionModes reuses
 * that map, filling it only if it is still null.
 */
using App.Text;
using AWCCPackageEligibility;
using DisplayDetection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PackageEligibilityFXDisplay002
{
    public class EligibilityFXDisplay002 : IPackageEligibility
    {
        private const string PackageKey = "CyberelFXDisplay002";

        /// <summary>
        /// Id segment to decoded name, as GetConnectedDevices returns it; shared by both public
        /// methods.
        /// </summary>
        private Dictionary<string, string> connectedDevices;

        private string lastError;

        private string GetError()
        {
            return lastError;
        }

        private void SetError(string value)
        {
            lastError = value;
        }

        public string GetLastError()
        {
            return GetError();
        }

        public string GetPackageName()
        {
            return StringTable.GetString14();
        }

        public Dictionary<string, SupportedConnectionModes> GetSupportedConnectionModes()
        {
            if (connectedDevices == null)
            {
                connectedDevices = DisplayInfo.GetConnectedDevices();
            }

            // Only the name has to match a key here; the model id lists are not consulted.
            return ConnectionModeCatalog.ConnectionModes.Where(IsModeSupported).ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public bool IsPackageEligibleForSystem()
        {
            SetError(StringTable.GetString1());
            DisplayInfo.GetInstance();

            try
            {
                connectedDevices = DisplayInfo.GetConnectedDevices();
                // True when some device's name equals a catalog key and its id is in that key's
                // list, both in lower case; e.g. device ("abc1", "Name") matches a key "name"
                // whose list holds "ABC1".
                bool result = connectedDevices.Any(device => DeviceModelCatalog.DeviceModels.Any(delegate (KeyValuePair<string, List<string>> model)
                {
                    if (model.Key.ToLower() == device.Value.ToLower())
                    {
                        return model.Value.Any(id => id.ToLower() == device.Key.ToLower());
                    }

                    return false;
                }));
                string text = string.Empty;

                foreach (var keyValuePair in connectedDevices)
                {
                    // Builds one entry per device from table strings around the name and id, used
                    // in both the log line and the error text.
                    text = text + StringTable.GetString15() + keyValuePair.Value + StringTable.GetString16() + keyValuePair.Key + StringTable.GetString17();
                }

                if (result)
                {
                    Console.WriteLine(StringTable.GetString18() + text + StringTable.GetString19());
                    SetError(StringTable.GetString1());
                    return true;
                }

                // On no match the device list goes into the error, readable through GetLastError.
                SetError(StringTable.GetString20() + text + StringTable.GetString19());
                return false;
            }
            catch (DisplayQueryException exception)
            {
                SetError(exception.ToString());
                return false;
            }
        }

        private bool IsModeSupported(KeyValuePair<string, SupportedConnectionModes> mode)
        {
            return connectedDevices.Any(device => device.Value.ToLower() == mode.Key.ToLower());
        }
    }
}
