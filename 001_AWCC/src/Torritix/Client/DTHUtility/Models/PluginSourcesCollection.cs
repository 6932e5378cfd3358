namespace Torritix.Client.DTHUtility.Models;

/// <summary>
/// Places to look for plugins: each entry is a folder whose assemblies are searched, or one assembly file.
/// </summary>
public class PluginSourcesCollection : List<string>;
