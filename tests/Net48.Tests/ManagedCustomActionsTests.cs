/*
 * Tests the managed custom actions against the registry and the example host. The feature-list and
 * version cases call CustomActions in process, with a ConsoleSuiteExtension built from NAME=VALUE
 * strings. The consent cases start SuiteHost.exe as a child process and feed the consent utility's
 * answer through its standard input. Each test starts from a key that has no Version or
 * AWCCInstallationDeclined value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ManagedCustomActions;
using ManagedCustomActions.Example;
using ManagedCustomActions.Helpers;
using Xunit;

namespace Net48.Tests
{
    public class ManagedCustomActionsTests
    {
        /// <summary>
        /// Same key as RegistryHelper's AWCC_INSTALL_KEY, so a Version written here is what the
        /// helper reads as the installed version.
        /// </summary>
        private const string InstallKey = @"SOFTWARE\Cyberel\Cyberel Command Center";
        private const string FullFeatureList = "AWCC_core,GameLibrary,FX,Peripheral,Display,OC,TorritixCoreService,AWArena";
        private static readonly string UtilityFolder = Path.Combine(Path.GetTempPath(), "AWNotificationUtility");
        /// <summary>
        /// Each feature becomes an entry such as FEATURE[FX].installState=3.
        /// </summary>
        private static readonly string[] AllFeaturesInstalled =
            new[] { "AWCC_core", "GameLibrary", "FX", "OC", "TorritixCoreService", "Display", "Peripheral" }
                .Select(feature => $"FEATURE[{feature}].installState=3").ToArray();

        private readonly RegistryHelper _registry = new RegistryHelper();

        static ManagedCustomActionsTests()
        {
            // Mono keeps the registry in files; the tests keep theirs apart from the machine's.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "Net48.Tests.registry"));
        }

        public ManagedCustomActionsTests()
        {
            // xUnit builds a new instance for every test, so these deletes run before each one.
            _registry.DeleteRegistryKey(InstallKey, "Version");
            _registry.DeleteRegistryKey(InstallKey, "AWCCInstallationDeclined");
        }

        /// <summary>
        /// With ISSilentInstall set to True, ALL is replaced by the full list while an explicit
        /// list is kept. Without a silent install, ALL stays as it is.
        /// </summary>
        [Theory]
        [InlineData("True", "ALL", FullFeatureList)]
        [InlineData("True", "AWCC_core,Display", "AWCC_core,Display")]
        [InlineData("False", "ALL", "ALL")]
        public void OnBegin_CorrectsOnlyKnownIncompleteFeatureListsOfSilentInstalls(string silent, string features, string expected)
        {
            var suite = new ConsoleSuiteExtension(new[] { "ISSilentInstall=" + silent, "ISFeatureInstall=" + features });

            Assert.Equal(0, new CustomActions().OnBegin(suite));
            Assert.Equal(expected, suite.get_Property("ISFeatureInstall"));
        }

        /// <summary>
        /// An answer of y lets the install go on and leaves the utility folder in place. An answer
        /// of n records the decline as YES and returns 1603. Empty input is end of input, which the
        /// consent utility reports as Timeout; it returns 1603 without recording a decline. Only
        /// the y case keeps the folder.
        /// </summary>
        [Theory]
        [InlineData("y\n", "OnBegin returned 0", null, true)]
        [InlineData("n\n", "OnBegin returned 1603", "YES", false)]
        [InlineData("", "OnBegin returned 1603", null, false)]
        public void OnBegin_WithoutInstalledVersion_AsksForConsentAndFollowsTheAnswer(string answer, string result, string declined, bool utilityKept)
        {
            Assert.Contains(result, RunSuiteHost(answer));
            Assert.Equal(declined, _registry.ReadRegistryKey(InstallKey, "AWCCInstallationDeclined"));
            Assert.Equal(utilityKept, Directory.Exists(UtilityFolder));
        }

        [Fact]
        public void OnBegin_AfterADecline_StopsWithoutAsking()
        {
            // A recorded decline makes OnBegin fail before the utility is launched, even though
            // the answer given would be y.
            _registry.WriteRegistryKey(InstallKey, "AWCCInstallationDeclined", "YES");

            string output = RunSuiteHost("y\n");

            Assert.Contains("OnBegin returned 1603", output);
            Assert.DoesNotContain("Launching", output);
        }

        [Fact]
        public void OnBegin_StopsWhenTheConsentUtilityCannotBeInstalled()
        {
            // SETUPSUPPORTDIR names a folder that does not exist, so copying the utility fails; no
            // Version value is set.
            var suite = new ConsoleSuiteExtension(new[] { "IS_DRIVER_FLOW=YES", "SETUPSUPPORTDIR=missing-folder" });

            Assert.Equal(1603, new CustomActions().OnBegin(suite));
        }

        [Theory]
        [InlineData("6.0.453.0", "NO", 1603)]
        [InlineData("6.0.453.0", "YES", 0)]
        [InlineData("6.0.452.0", "NO", 0)]
        public void OnBegin_WithInstalledVersion_StopsOnlyForNewerVersionsWithoutHdmiOnlyDevice(string installed, string hdmiOnly, int expected)
        {
            _registry.WriteRegistryKey(InstallKey, "Version", installed);
            var suite = new ConsoleSuiteExtension(new[] { "IS_DRIVER_FLOW=YES", "ProductVersion=6.2.0.0", "DRIVERFLOWMODE_HDMIONLYDEVICECONNECTED=" + hdmiOnly });

            Assert.Equal(expected, new CustomActions().OnBegin(suite));
        }

        [Theory]
        [InlineData(null, "3", 0)]
        [InlineData("6.2.0.0", "3", 1603)]
        [InlineData("6.2.0.0", "2", 0)]
        [InlineData("6.1.0.0", "3", 0)]
        [InlineData("6.3.0.0", "3", 1603)]
        public void PostPackageValidation_ComparesVersionsAndFeatureStates(string installed, string peripheralState, int expected)
        {
            if (installed != null)
            {
                _registry.WriteRegistryKey(InstallKey, "Version", installed);
            }
            // Peripheral is already in AllFeaturesInstalled with state 3. The case's own entry
            // comes later, and the extension keeps the last value for a name, so the case's state
            // is the one that counts.
            var suite = new ConsoleSuiteExtension(AllFeaturesInstalled.Concat(new[]
            {
                "IS_DRIVER_FLOW=YES", "ProductVersion=6.2.0.0", "FEATURE[Peripheral].installState=" + peripheralState
            }));

            Assert.Equal(expected, new CustomActions().OnDriverFlowPostPackageValidation(suite));
        }

        private static string RunSuiteHost(string answer)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The support folder is the test output folder, which must contain
            // AWNotificationUtility.exe for Install to copy it.
            var startInfo = new ProcessStartInfo(Path.Combine(baseDirectory, "SuiteHost.exe"),
                $"IS_DRIVER_FLOW=YES ProductVersion=6.2.0.0 SETUPSUPPORTDIR={baseDirectory}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process host = Process.Start(startInfo))
            {
                host.StandardInput.Write(answer);
                // Closing input lets the utility's ReadLine reach end of input, which is how the
                // empty answer becomes Timeout.
                host.StandardInput.Close();
                // Reads all output before WaitForExit, so a full output pipe cannot leave the host
                // blocked.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }
    }
}
