/*
 * Wraps access to HKEY_LOCAL_MACHINE. Writes create the key when needed, while deletes and reads
 * tolerate a missing key or value. GetInstalledAWCCVersion parses the product's Version value into
 * a Version.
 */
using System;
using Microsoft.Win32;

namespace ManagedCustomActions.Helpers
{
    /// <summary>
    /// Reads and writes values under HKEY_LOCAL_MACHINE keys.
    /// </summary>
    public class RegistryHelper : IRegistryHelper
    {
        private const string AWCC_INSTALL_KEY = @"SOFTWARE\Cyberel\Cyberel Command Center";
        private const string AWCC_VERSION_VALUE = "Version";

        public void WriteAWCCAudioSolution(string installKey, string keyName, object value, RegistryValueKind valueKind = RegistryValueKind.String)
        {
            // CreateSubKey opens the key for writing and creates it first, together with any
            // missing parents.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(installKey))
            {
                key.SetValue(keyName, value, valueKind);
            }
        }

        public void WriteRegistryKey(string InstallKey, string KeyName, object Value)
        {
            // Stores the value with the default String kind.
            WriteAWCCAudioSolution(InstallKey, KeyName, Value);
        }

        public void DeleteRegistryKey(string InstallKey, string KeyName)
        {
            // Opens the key writable, which DeleteValue requires; a missing key gives null, and
            // then nothing is deleted.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstallKey, true))
            {
                // Passing false means a missing value raises no error.
                key?.DeleteValue(KeyName, false);
            }
        }

        public string ReadRegistryKey(string InstallKey, string KeyName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstallKey))
            {
                // Null when the key or the value is missing; otherwise the value's ToString, so a
                // DWORD reads as its decimal text.
                return key?.GetValue(KeyName)?.ToString();
            }
        }

        /// <summary>
        /// The installed version is the Version value of the product's key; null when none is recorded.
        /// </summary>
        public Version GetInstalledAWCCVersion(ISuiteExtension suiteExtension)
        {
            string version = ReadRegistryKey(AWCC_INSTALL_KEY, AWCC_VERSION_VALUE);
            suiteExtension?.LogInfo("RegistryHelper.GetInstalledAWCCVersion >> Installed version: " + version);
            return string.IsNullOrEmpty(version) ? null : new Version(version);
        }
    }
}
