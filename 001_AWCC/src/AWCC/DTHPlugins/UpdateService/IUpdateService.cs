/*
 * Declares an update plugin that launches or upgrades packages and reports installed or latest
 * package details. Flag enums choose the components a launch covers and the package groups a query
 * targets.
 */
using Torritix.Client.Framework.Common;

namespace AWCC.DTHPlugins.UpdateService;

public interface IUpdateService : IFrameworkPlugin
{
    Task<uint> LaunchAWCCPackageManager(PackageManagerLaunchArguments packageManagerLaunchArgs);

    Task<List<PackageDetails>> GetInstalledAWCCDetails(AWCCPackagesOptions packageType);

    Task<PackageDetails> GetLatestAWCCPackageManagerDetails();

    Task<uint> UpgradeCurrentAWCCPackageManager();

    Task<uint> UpgradeCurrentAlienFXPlatformPackages();

    Task<(bool, PackageDetails)> IsAWCCPackageManagerUpdateAvailable();

    Task<(bool, PackageDetails)> IsAWCCPackageManagerUpdateAvailable(bool invokePackageManagerUpdateEvent);

    event EventHandler<PackageDetails>? OnInstallerUpdateAvailable;
}

[Flags]
public enum PackageManagerLaunchArguments : int
{
    None = 0,
    Silent = 1,
    Core = 1 << 1,
    Display = 1 << 2,
    OCControl = 1 << 3,
    Peripheral = 1 << 4,
    Audio = 1 << 5,
    ToastDisable = 1 << 6,
    DCS = 1 << 7,
    /// <summary>
    /// Sums to 190 (2+4+8+16+32+128), leaving out Silent and ToastDisable.
    /// </summary>
    All = Core | Display | OCControl | Peripheral | Audio | DCS,
    AllSilentWithToast = Silent | All,
    AllSilentWithoutToast = Silent | All | ToastDisable
}

[Flags]
public enum AWCCPackagesOptions : int
{
    /// <summary>
    /// Zero rather than a union of the flags below, so HasFlag(All) is true for every value.
    /// </summary>
    All = 0,
    PackageManager = 1 << 0,
    AlienFXPlatformPackages = 1 << 1
}
