/*
 * Holds a package's name and version, both optional and null until set.
 */
namespace AWCC.DTHPlugins.UpdateService;

public class PackageDetails
{
    public string? Name { get; set; }

    public Version? Version { get; set; }
}
