/*
 * Expects the display package to be ineligible on the test machine, with an error text and no
 * supported connection modes.
 */
using PackageEligibilityFXDisplay002;
using Xunit;

namespace Net48.Tests
{
    public class EligibilityTests
    {
        [Fact]
        public void WithoutReadableMonitors_PackageIsNotEligible()
        {
            var eligibility = new EligibilityFXDisplay002();

            Assert.False(eligibility.IsPackageEligibleForSystem());
            Assert.NotEmpty(eligibility.GetLastError());
            Assert.Empty(eligibility.GetSupportedConnectionModes());
        }
    }
}
