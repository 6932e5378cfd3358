/*
 * Copies the utility from the folder named by the suite's SETUPSUPPORTDIR property into a fixed
 * folder under the temp path, runs it there and deletes that folder afterwards. Install logs any
 * exception and reports it as 1603. Launch passes on the utility's exit code, and Uninstall
 * removes the whole folder. Launch starts the copy, not the source, so Install must have succeeded
 * first.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ManagedCustomActions.Helpers
{
    /// <summary>
    /// Installs the user-consent utility from the suite's support files into a folder of its own,
    /// launches it and removes it again.
    /// </summary>
    public class AWNotificationUtilityHelper
    {
        private const string PROPERTY_SETUP_SUPPORT_DIR = "SETUPSUPPORTDIR";
        private const string UTILITY_FILE_NAME = "AWNotificationUtility.exe";

        private const uint ERROR_INSTALL_FAILURE = 1603;
        private const uint ERROR_SUCCESS = 0;

        /// <summary>
        /// Fixed under the current temp path, so separate instances share this one folder.
        /// </summary>
        private readonly string _installFolder = Path.Combine(Path.GetTempPath(), "AWNotificationUtility");

        private string UtilityPath => Path.Combine(_installFolder, UTILITY_FILE_NAME);

        public uint Install(ISuiteExtension suiteExtension)
        {
            try
            {
                Directory.CreateDirectory(_installFolder);
                // Passing true overwrites a copy left by an earlier run. A source file that is not
                // found makes Copy throw, which Install turns into 1603.
                File.Copy(Path.Combine(suiteExtension.get_Property(PROPERTY_SETUP_SUPPORT_DIR), UTILITY_FILE_NAME), UtilityPath, true);
                suiteExtension.LogInfo("AWNotificationUtilityHelper.Install >> Installed " + UtilityPath);
                return ERROR_SUCCESS;
            }
            catch (Exception ex)
            {
                suiteExtension.LogInfo($"AWNotificationUtilityHelper.Install >> Exception: {ex}");
                return ERROR_INSTALL_FAILURE;
            }
        }

        public uint Launch(ISuiteExtension suiteExtension)
        {
            suiteExtension.LogInfo("AWNotificationUtilityHelper.Launch >> Launching " + UtilityPath);
            // Launch catches nothing, so a missing utility makes Process.Start throw to the
            // caller. Otherwise the call blocks until the utility exits.
            using (Process process = Process.Start(new ProcessStartInfo(UtilityPath) { UseShellExecute = false }))
            {
                process.WaitForExit();
                // The exit code is cast to uint, so a negative code wraps: -1 becomes 4294967295.
                return (uint)process.ExitCode;
            }
        }

        public void Uninstall(ISuiteExtension suiteExtension)
        {
            if (Directory.Exists(_installFolder))
            {
                // The recursive delete removes the copied utility and anything else in the folder.
                // The log line is written even when no folder existed.
                Directory.Delete(_installFolder, true);
            }
            suiteExtension.LogInfo("AWNotificationUtilityHelper.Uninstall >> Removed " + _installFolder);
        }
    }
}
