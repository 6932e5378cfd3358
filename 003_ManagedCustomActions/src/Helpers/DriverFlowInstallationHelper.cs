using System;

namespace ManagedCustomActions.Helpers
{
    public class DriverFlowInstallationHelper
    {
        /// <summary>
        /// Suite Extension object
        /// </summary>
        private readonly ISuiteExtension _suiteExtension;

        /// <summary>
        /// registry helper object
        /// </summary>
        private readonly IRegistryHelper _registryHelper;
        
        // Flag to decide if AWCC will be installed via Driver flow or Manual installation through downloaded SoftPaq by user
        private const string PROPERTY_IS_DRIVER_FLOW = "IS_DRIVER_FLOW";

        private const string AWCC_INSTALL_KEY = @"SOFTWARE\Cyberel\Cyberel Command Center";
        private const string AWCCUSERCONSENTREGISTRYKEY = "AWCCInstallationDeclined";

        // Error codes specific to this class
        private const uint ERROR_INSTALL_FAILURE = 1603;
        private const uint ERROR_SUCCESS = 0;

        // App aquisition is not supported for AWCC Versions equal or lower than below mentioned version
        private System.Version _appAquisitionNotSupportedLastVersion = new System.Version("6.0.452.0");

        /// <summary>
        /// Neither dependency is checked for null here. A null registry helper makes CanProceed and
        /// CanProceedPostPackageInstallationValidation throw inside their try blocks, so both
        /// return true.
        /// </summary>
        public DriverFlowInstallationHelper(ISuiteExtension suiteExtension, IRegistryHelper registryHelper)
        {
            this._suiteExtension = suiteExtension;
            this._registryHelper = registryHelper;
        }

        public bool IsDriverFlowMode()
        {
            // The null-conditional only covers a null suite extension; then the parenthesised
            // value is null and calling Equals on it throws. A missing property value throws the
            // same way.
            return (this._suiteExtension?.get_Property(PROPERTY_IS_DRIVER_FLOW)).Equals("YES", StringComparison.OrdinalIgnoreCase);
        }

        //Validate if app aquisition flow has the capabilities to proceed with the installation (If any version of AWCC is pre-installed)
        //If app aquisition flow is able to handle the installation in this scenario, we will abort the driver flow immediately after our detection of pre-installed AWCC
        //If no AWCC is installed, we shall ask for user consent to proceed with installation.
        public bool CanProceed() 
        {
            try
            {
                WriteLog("DriverFlowInstallationHelper.CanProceed >> Validate if driver flow needs to be aborted because of app-aquisition flow support");
                System.Version installedVer = this._registryHelper.GetInstalledAWCCVersion(this._suiteExtension);
                if (installedVer == null)
                {
                    WriteLog("DriverFlowInstallationHelper.CanProceed >> YES. No AWCC Version installed. Proceeding to get user consent for installation.");
                    // Only when no version is found does the user get asked; an installed version
                    // never triggers the consent dialog or the stored-refusal check.
                    return ValidateUserConsentForInstallation();
                }

                // Parsing throws on a missing or malformed value, which lands in the catch and
                // yields true even though productVer is never compared here.
                System.Version productVer = new System.Version(this._suiteExtension.get_Property("ProductVersion").Trim());

                //Did not consider productVer
                int result = installedVer.CompareTo(this._appAquisitionNotSupportedLastVersion);
                // A null property value throws when Equals is called; the catch below then turns
                // that into a true result.
                string hdmiOnlyDeviceStatus = this._suiteExtension.get_Property("DRIVERFLOWMODE_HDMIONLYDEVICECONNECTED");
                if (result > 0 && hdmiOnlyDeviceStatus.Equals("NO", StringComparison.OrdinalIgnoreCase))
                {
                    WriteLog($"DriverFlowInstallationHelper.CanProceed >> NO. AWCC Version detected: {installedVer}, \n" +
                             "Driver flow will abort as DRIVERFLOWMODE_HDMIONLYDEVICECONNECTED = NO and installation of missing components will be handled via App Aquisition Flow.");
                    return false;
                }

                WriteLog($"DriverFlowInstallationHelper.CanProceed >> YES. AWCC Version detected: {installedVer}");
                return true;
            }
            catch (Exception ex)
            {
                WriteLog($"DriverFlowInstallationHelper.CanProceed >> Exception: {ex}");
            }

            // Any exception in the version checks ends here and lets the driver flow go on, so a
            // failed check never blocks installation; only the paths above return false.
            return true;
        }

        //Validate if app aquisition flow has the capabilities to proceed with the installation (If any version of AWCC is pre-installed)
        //If AWCC which is pre-installed is higher or equal to the existing AWCC installer then we abort or continue the installation based on packages installation status
        //Hence, this is the second opportunity to abort the driver flow if app-aquisition flow doesn't have capabilities to proceed with the installation as all the packages are installed.
        public bool CanProceedPostPackageInstallationValidation()
        {
            try
            {
                System.Version installedVer = this._registryHelper.GetInstalledAWCCVersion(this._suiteExtension);
                if (installedVer != null)
                {
                    System.Version productVer = new System.Version(this._suiteExtension.get_Property("ProductVersion").Trim());
                    // Version.CompareTo counts missing build or revision parts as lower, so "6.1"
                    // compares below "6.1.0".
                    int result = installedVer.CompareTo(productVer);
                    WriteLog($"DriverFlowInstallationHelper.CanProceedPostPackageInstallationValidation >> AWCC Version detected: {installedVer}");

                    // Equal versions abort only when every package reports installed; otherwise
                    // the driver flow goes on so the missing packages can be added.
                    if (result == 0)//installedVer == productVer
                    {
                        //Check if all packages are installed using FeatureInstallState Property
                        if (ValidateAllPackagesInstalled())
                        {
                            WriteLog("DriverFlowInstallationHelper.CanProceedPostPackageInstallationValidation >> NO. Driver flow will abort since all the packages are installed and InstalledVersion = ProductVersion");
                            return false;
                        }
                        WriteLog("DriverFlowInstallationHelper.CanProceedPostPackageInstallationValidation >> YES. Driver flow will continue since some packages are not installed and InstalledVersion = ProductVersion");
                    }
                    else if (result < 0) //installedVer < productVer
                    {
                        WriteLog($"DriverFlowInstallationHelper.CanProceedPostPackageInstallationValidation >> YES. Driver flow will continue since InstalledVersion < ProductVersion");
                    }
                    else //installedVer > productVer
                    {
                        WriteLog($"DriverFlowInstallationHelper.CanProceedPostPackageInstallationValidation >> NO. Driver flow will abort since InstalledVersion > ProductVersion");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog($"DriverFlowInstallationHelper.CanProceedPostPackageInstallationValidation >> Exception: {ex}");
            }
            // Reached when no version is installed, when installedVer is lower, when equal with
            // packages missing, or after an exception.
            return true;
        }

        /// <summary>
        /// Returns true only when all seven features report install state "3". The checks stop at
        /// the first feature that differs, so later features go unlogged. A null property value
        /// throws and is handled by the caller's catch.
        /// </summary>
        private bool ValidateAllPackagesInstalled()
        {
            //Check if all packages are installed using FeatureInstallState Property
            string awccCorePckgFeatureState = this._suiteExtension.get_Property("FEATURE[AWCC_core].installState");
            WriteLog("FeatureInstallState >> AWCC_core: " + awccCorePckgFeatureState);
            if (!awccCorePckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string gameLibraryPckgFeatureState = this._suiteExtension.get_Property("FEATURE[GameLibrary].installState");
            WriteLog("FeatureInstallState >> GameLibrary: " + gameLibraryPckgFeatureState);
            if (!gameLibraryPckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string fxPckgFeatureState = this._suiteExtension.get_Property("FEATURE[FX].installState");
            WriteLog("FeatureInstallState >> FX: " + fxPckgFeatureState);
            if (!fxPckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string ocPckgFeatureState = this._suiteExtension.get_Property("FEATURE[OC].installState");
            WriteLog("FeatureInstallState >> OC: " + ocPckgFeatureState);
            if (!ocPckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string dcsPckgFeatureState = this._suiteExtension.get_Property("FEATURE[TorritixCoreService].installState");
            WriteLog("FeatureInstallState >> TorritixCoreService: " + dcsPckgFeatureState);
            if (!dcsPckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string displayPckgFeatureState = this._suiteExtension.get_Property("FEATURE[Display].installState");
            WriteLog("FeatureInstallState >> Display: " + displayPckgFeatureState);
            if (!displayPckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string peripheralPckgFeatureState = this._suiteExtension.get_Property("FEATURE[Peripheral].installState");
            WriteLog("FeatureInstallState >> Peripheral: " + peripheralPckgFeatureState);
            if (!peripheralPckgFeatureState.Equals("3", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        private void WriteLog(string message)
        {
            // With a null suite extension, logging is silently skipped instead of throwing.
            this._suiteExtension?.LogInfo(message);
        }

        //Ask user if they want to allow "Cyberel Command Center" to install packages required for system HW integration
        private bool ValidateUserConsentForInstallation()
        {
            //Check if "AWCCInstallationDeclined" registry key is present or not. If present and has "YES" then abort driver flow.
            string isDeclined = this._registryHelper.ReadRegistryKey(AWCC_INSTALL_KEY, AWCCUSERCONSENTREGISTRYKEY);
            // A missing or empty value counts as not declined, so the user is asked. Only a
            // case-insensitive "YES" suppresses the dialog.
            if (!string.IsNullOrEmpty(isDeclined) && isDeclined.Equals("YES", StringComparison.OrdinalIgnoreCase))
            {
                WriteLog("DriverFlowInstallationHelper.ValidateUserConsentForInstallation >> Driver flow will abort since installation has been denied previously by user.");
                return false;
            }

            AWNotificationUtilityHelper awNotificationUtilityHelper = new AWNotificationUtilityHelper();
            // Only the exact code 1603 aborts here; any other non-zero result still goes on to
            // launch the dialog. The utility is not uninstalled on this path.
            if (awNotificationUtilityHelper.Install(this._suiteExtension) == ERROR_INSTALL_FAILURE)
            {
                return false;
            }

            //Launch User Consent Dialog
            uint launchUserConsent = awNotificationUtilityHelper.Launch(this._suiteExtension);
            switch (launchUserConsent)
            {
                case (uint)ToastNotificationExitType.Allowed:
                    WriteLog($"DriverFlowInstallationHelper.ValidateUserConsentForInstallation >> Exit code: {launchUserConsent}, Driver Flow will continue installation (Allowed).");
                    return true;
                // Only an explicit decline is stored, so a later run skips the dialog. Timeouts
                // and unknown codes leave no record, and the user is asked again next time.
                case (uint)ToastNotificationExitType.Declined:
                    //Store registry key for not asking user for installation consent for the next time installation is run
                    this._registryHelper.WriteRegistryKey(AWCC_INSTALL_KEY, AWCCUSERCONSENTREGISTRYKEY, "YES");
                    awNotificationUtilityHelper.Uninstall(_suiteExtension);
                    WriteLog($"DriverFlowInstallationHelper.ValidateUserConsentForInstallation >> Exit code: {launchUserConsent}, Driver flow will abort as user consent result: (Declined).");
                    return false;
                // The notification utility is removed on every non-accepted outcome; after
                // acceptance it stays installed.
                case (uint)ToastNotificationExitType.Timeout:
                    awNotificationUtilityHelper.Uninstall(_suiteExtension);
                    WriteLog($"DriverFlowInstallationHelper.ValidateUserConsentForInstallation >> Exit code: {launchUserConsent}, Driver flow will abort as user consent result: (Timeout).");
                    return false;
                default:
                    awNotificationUtilityHelper.Uninstall(_suiteExtension);
                    WriteLog($"DriverFlowInstallationHelper.ValidateUserConsentForInstallation >> Exit code: {launchUserConsent}, Driver flow will abort as user consent result: (Undefined).");
                    return false;
            }
        }
    }
}
