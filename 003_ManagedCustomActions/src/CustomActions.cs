/*
 * Both entry points cast the extension object to ISuiteExtension and build a
 * DriverFlowInstallationHelper over it with a new RegistryHelper. The helper's checks decide the
 * result only when it reports driver-flow mode, so outside that mode both return 0. OnBegin first
 * lets SuiteArgumentsHelper correct the feature list and only then runs the driver-flow check.
 */
using ManagedCustomActions.Helpers;

namespace ManagedCustomActions
{
    /// <summary>
    /// The managed actions that the installer suite calls with its extension object; 0 lets the
    /// installation go on, any other code stops it.
    /// </summary>
    public class CustomActions
    {
        /// <summary>
        /// 1603 is the Windows Installer code for a fatal error during installation.
        /// </summary>
        private const int ERROR_INSTALL_FAILURE = 1603;
        private const int ERROR_SUCCESS = 0;

        public int OnBegin(object extension)
        {
            // An object that does not implement ISuiteExtension makes this cast throw
            // InvalidCastException.
            ISuiteExtension suiteExtension = (ISuiteExtension)extension;
            ISuiteArgumentsHelper suiteArgumentsHelper = new SuiteArgumentsHelper(suiteExtension);
            suiteArgumentsHelper.FixFeatureInstall();

            DriverFlowInstallationHelper driverFlowHelper = new DriverFlowInstallationHelper(suiteExtension, new RegistryHelper());
            if (driverFlowHelper.IsDriverFlowMode() && !driverFlowHelper.CanProceed())
            {
                return ERROR_INSTALL_FAILURE;
            }
            return ERROR_SUCCESS;
        }

        public int OnDriverFlowPostPackageValidation(object extension)
        {
            DriverFlowInstallationHelper driverFlowHelper = new DriverFlowInstallationHelper((ISuiteExtension)extension, new RegistryHelper());
            if (driverFlowHelper.IsDriverFlowMode() && !driverFlowHelper.CanProceedPostPackageInstallationValidation())
            {
                return ERROR_INSTALL_FAILURE;
            }
            return ERROR_SUCCESS;
        }
    }
}
