/*
 * Contract for correcting the suite's feature-install argument, implemented by
 * SuiteArgumentsHelper.
 */
namespace ManagedCustomActions.Helpers
{
    public interface ISuiteArgumentsHelper
    {
        void FixFeatureInstall();
    }
}
