/*
 * Contract for registry access: write, delete and read values under an install key, and look up
 * the installed AWCC version through the suite extension.
 */
using Microsoft.Win32;

namespace ManagedCustomActions.Helpers
{
    public interface IRegistryHelper
    {
        void WriteAWCCAudioSolution(string installKey, string keyName, object value, RegistryValueKind valueKind = RegistryValueKind.String);

        void WriteRegistryKey(string InstallKey, string KeyName, object Value);

        void DeleteRegistryKey(string InstallKey, string KeyName);

        string ReadRegistryKey(string InstallKey, string KeyName);

        System.Version GetInstalledAWCCVersion(ISuiteExtension suiteExtension);
    }
}
