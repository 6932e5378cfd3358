/*
 * Corrects the ISFeatureInstall suite property during silent installs. FixFeatureInstall acts only
 * when ISSilentInstall equals "True" in any case and ISFeatureInstall is non-empty. It compares
 * the whole value against three known lists and "ALL", and on a match replaces it with the full
 * AWCC feature list. The suite extension given to the constructor supplies both property access
 * and logging.
 */
using System;

namespace ManagedCustomActions.Helpers
{
    public class SuiteArgumentsHelper : ISuiteArgumentsHelper
    {
        private const string PROPERTY_SILENT_INSTALL = "ISSilentInstall";
        private const string PROPERTY_FEATURE_INSTALL = "ISFeatureInstall";

        /// <summary>
        /// Replacement value written back; any matching value below is overwritten with exactly
        /// this list.
        /// </summary>
        private const string AWCC_FEATUREINSTALL_PARAMS = "AWCC_core,GameLibrary,FX,Peripheral,Display,OC,TorritixCoreService,AWArena";
        private const string SPEEDRUN_FEATUREINSTALL_PARAMS = "AWCC_core,Display,OC,Peripheral,Audio";
        private const string UPDATEPLUGIN_INTREPID_INSUFFICIENT_PARAMS = "TorritixCoreService,AWCC_core,GameLibrary,FX,Peripheral,Display,OC";
        private const string ALL_FEATUREINSTALL_PARAMS = "ALL";

        private readonly ISuiteExtension _suiteExtension;

        public SuiteArgumentsHelper(ISuiteExtension suiteExtension)
        {
            this._suiteExtension = suiteExtension;
        }

        private void LogInfo(string message)
        {
            _suiteExtension.LogInfo(message);
        }

        public void FixFeatureInstall()
        {
            if (_suiteExtension.get_Property(PROPERTY_SILENT_INSTALL).Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                string installParam = _suiteExtension.get_Property(PROPERTY_FEATURE_INSTALL);

                if (!string.IsNullOrEmpty(installParam))
                {
                    LogInfo("SuiteArgumentsHelper >> ISFeatureInstall property value during launch: " + installParam);

                    // Matching is on the whole string ignoring case, so "all" matches, but a
                    // reordered list or one with spaces is left unchanged.
                    if (installParam.Equals(SPEEDRUN_FEATUREINSTALL_PARAMS, StringComparison.OrdinalIgnoreCase) ||
                        installParam.Equals(UPDATEPLUGIN_INTREPID_INSUFFICIENT_PARAMS, StringComparison.OrdinalIgnoreCase) ||
                        installParam.Equals(ALL_FEATUREINSTALL_PARAMS, StringComparison.OrdinalIgnoreCase))
                    {
                        LogInfo("SuiteArgumentsHelper >> ISFeatureInstall insufficient parameters set for AWCC 6.x installer");
                        _suiteExtension.set_Property(PROPERTY_FEATURE_INSTALL, AWCC_FEATUREINSTALL_PARAMS);
                        // Reads the property back rather than logging the constant, so the log
                        // shows what the suite now holds.
                        LogInfo("OnBegin >> ISFeatureInstall corrected parameters value: " + _suiteExtension.get_Property(PROPERTY_FEATURE_INSTALL));
                    }
                }
            }
        }
    }
}
