using System.Collections.Generic;

namespace AWCCPackageEligibility
{
    /// <summary>
    /// What the package manager asks a package's eligibility plugin.
    /// </summary>
    public interface IPackageEligibility
    {
        bool IsPackageEligibleForSystem();

        string GetLastError();

        string GetPackageName();

        Dictionary<string, SupportedConnectionModes> GetSupportedConnectionModes();
    }
}
