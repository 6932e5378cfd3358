/*
 * Finds plugins by scanning assemblies. A source that is a folder contributes its *.dll files, and
 * a source that is an existing file contributes itself; any other source is skipped. Every
 * non-abstract, non-interface type assignable to the requested type is then created through its
 * parameterless constructor. GetAsync, GetAnyAsync and GetAllAsync ask the manager's current agent
 * for the folders, so an agent must already have been created. GetFromSources takes the caller's
 * list instead.
 */
using System.Reflection;
using Torritix.Client.DTHUtility.Models;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.DTHUtility;

/// <summary>
/// Loads the plugin assemblies of its sources and creates the types that implement the requested
/// one; GetAsync, GetAnyAsync and GetAllAsync take their sources from the agent.
/// </summary>
public class PluginFactory : IPluginFactory
{
    private readonly IAgentManager _agentManager;

    public PluginFactory(IAgentManager agentManager)
    {
        _agentManager = agentManager;
    }

    public async Task<TPluginType?> GetAsync<TPluginType>(PluginResolution pluginResolution)
        where TPluginType : IFrameworkPlugin
    {
        // Takes the first plugin in load order, or default when none is found.
        return (await GetAllAsync<TPluginType>(pluginResolution)).FirstOrDefault();
    }

    public Task<TPluginType?> GetAnyAsync<TPluginType>(PluginResolution pluginResolution)
    {
        var plugins = Load<TPluginType>(AgentSources(pluginResolution));
        // Picks one plugin at random: with three found, Next(3) yields index 0, 1 or 2. An empty
        // list gives default instead, because Next(0) returns 0 and indexing an empty list would
        // throw.
        return Task.FromResult(plugins.Count == 0 ? default : plugins[Random.Shared.Next(plugins.Count)]);
    }

    public Task<List<TPluginType>> GetAllAsync<TPluginType>(PluginResolution pluginResolution)
        where TPluginType : IFrameworkPlugin
    {
        return GetFromSources<TPluginType>(AgentSources(pluginResolution));
    }

    public Task<List<TPluginType>> GetFromSources<TPluginType>(PluginSourcesCollection sources, string logId = "")
        where TPluginType : IFrameworkPlugin
    {
        return Task.FromResult(Load<TPluginType>(sources));
    }

    private PluginSourcesCollection AgentSources(PluginResolution pluginResolution)
    {
        // Dereferences the manager's Agent directly, so this needs CreateAgent or ConfigureAsync
        // to have run.
        return [.. _agentManager.Agent.GetPluginFolders(pluginResolution)];
    }

    private static List<TPluginType> Load<TPluginType>(PluginSourcesCollection sources)
    {
        // A source that is neither an existing folder nor an existing file adds nothing, so a
        // missing folder gives an empty result rather than an error.
        var files = sources.SelectMany(source => Directory.Exists(source)
            ? Directory.GetFiles(source, "*.dll")
            : File.Exists(source) ? [source] : Array.Empty<string>());
        return files
            .SelectMany(file => Assembly.LoadFrom(file).GetTypes())
            .Where(type => typeof(TPluginType).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
            .Select(type => (TPluginType)Activator.CreateInstance(type)!)
            .ToList();
    }
}
