// Stand-in for the update-service plugin that the agent framework delivers (not part of this code).
// The update server is stood in for by a small file, named by the setting AWCC_UPDATE_SERVER_FILE,
// with the lines "installed=<version>" and "latest=<version>" of the package manager.
using AWCC.DTHPlugins.UpdateService;

namespace UpdateServicePlugin;

public class UpdateServicePlugin : IUpdateService
{
    private const string PackageManagerName = "AWCC Package Manager";

    public event EventHandler<PackageDetails>? OnInstallerUpdateAvailable;

    public Task<(bool, PackageDetails)> IsAWCCPackageManagerUpdateAvailable(bool invokePackageManagerUpdateEvent)
    {
        var versions = File.ReadAllLines(Environment.GetEnvironmentVariable("AWCC_UPDATE_SERVER_FILE")!)
            .Select(line => line.Split('='))
            .ToDictionary(pair => pair[0].Trim(), pair => new Version(pair[1].Trim()));
        var latest = new PackageDetails { Name = PackageManagerName, Version = versions["latest"] };
        bool available = latest.Version > versions["installed"];
        Console.WriteLine($"UpdateService >> {PackageManagerName} installed {versions["installed"]}, latest {latest.Version}: "
                          + (available ? "update available" : "no update"));
        if (available && invokePackageManagerUpdateEvent)
        {
            OnInstallerUpdateAvailable?.Invoke(this, latest);
        }
        return Task.FromResult((available, latest));
    }

    public Task<(bool, PackageDetails)> IsAWCCPackageManagerUpdateAvailable() => throw new NotSupportedException();

    public Task<uint> LaunchAWCCPackageManager(PackageManagerLaunchArguments packageManagerLaunchArgs) => throw new NotSupportedException();

    public Task<List<PackageDetails>> GetInstalledAWCCDetails(AWCCPackagesOptions packageType) => throw new NotSupportedException();

    public Task<PackageDetails> GetLatestAWCCPackageManagerDetails() => throw new NotSupportedException();

    public Task<uint> UpgradeCurrentAWCCPackageManager() => throw new NotSupportedException();

    public Task<uint> UpgradeCurrentAlienFXPlatformPackages() => throw new NotSupportedException();
}
