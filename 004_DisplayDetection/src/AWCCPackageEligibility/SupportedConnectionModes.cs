/*
 * Connection modes a package can report as supported; DockOrUSB is the only one.
 */
namespace AWCCPackageEligibility
{
    public enum SupportedConnectionModes
    {
        DockOrUSB
    }
}
