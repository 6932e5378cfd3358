using Torritix.Client.Framework.Common;
using System.Runtime.CompilerServices;

namespace Torritix.Client.DTHUtility;

/// <summary>
/// Resolves plugins by type; PluginResolution decides which ones are considered and whether they
/// may be downloaded.
/// </summary>
public interface IPluginFactory
{
    /// <summary>
    /// Get a specific plugin of the specified type.
    /// </summary>
    /// <typeparam name="TPluginType"><see cref="IFrameworkPlugin"/></typeparam>
    /// <param name="pluginResolution">Informs the factory about the plugin resolution preference.</param>
    /// <returns><see cref="IFrameworkPlugin"/></returns>
    Task<TPluginType?> GetAsync<TPluginType>(PluginResolution pluginResolution = PluginResolution.LocalOnly)
        where TPluginType : IFrameworkPlugin;


    /// <summary>
    /// Gets an IFrameworkPlugin of the specified type randomly based on <see cref="PluginResolution"/>
    /// </summary>
    /// <typeparam name="TPluginType">Plugin of type inherits <see cref="IFrameworkPlugin"/></typeparam>
    /// <param name="pluginResolution">Informs the factory about the plugin resolution preference.</param>
    /// <returns>returns a random/first plugin found or null of not found. </returns>
    Task<TPluginType?> GetAnyAsync<TPluginType>(PluginResolution pluginResolution);

    /// <summary>
    /// Get all plugins of the specified type.
    /// </summary>
    /// <typeparam name="TPluginType"><see cref="IFrameworkPlugin"/></typeparam>
    /// <param name="pluginResolution">Informs the factory about the plugin resolution preference. This is likely to trigger download of all plugins of specific type.</param>
    /// <returns><see cref="IFrameworkPlugin"/></returns>
    Task<List<TPluginType>> GetAllAsync<TPluginType>(PluginResolution pluginResolution)
        where TPluginType : IFrameworkPlugin;

    /// <summary>
    /// Gets plugins from the sources or returns an empty list if sources doesn't contain any plugins
    /// </summary>
    /// <typeparam name="TPluginType">Type of the plugin <see cref="IFrameworkPlugin">is required</see></typeparam>
    /// <param name="sources">List of plugin sources that may or maynot have the requested plugins</param>
    /// <param name="logId">Optional logid for tracing</param>
    /// <returns>List of requested plugins or empty list.</returns>
    Task<List<TPluginType>> GetFromSources<TPluginType>(Models.PluginSourcesCollection sources, string logId = "")
        where TPluginType : IFrameworkPlugin;
}
