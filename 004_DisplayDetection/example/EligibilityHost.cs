// Example host: plays the package manager's part and asks the eligibility plugin about this system.
using System;
using AWCCPackageEligibility;
using PackageEligibilityFXDisplay002;

namespace DisplayDetection.Example
{
    internal class EligibilityHost
    {
        private static void Main()
        {
            IPackageEligibility eligibility = new EligibilityFXDisplay002();
            Console.WriteLine("Package: " + eligibility.GetPackageName());
            Console.WriteLine("Eligible: " + eligibility.IsPackageEligibleForSystem());
            Console.WriteLine("Last error: " + eligibility.GetLastError());
            foreach (var mode in eligibility.GetSupportedConnectionModes())
            {
                Console.WriteLine($"Mode: {mode.Key} = {mode.Value}");
            }
        }
    }
}
