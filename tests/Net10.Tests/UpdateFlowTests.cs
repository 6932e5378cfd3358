/*
 * Tests three things: an end-to-end run of UnifiedAgentInitializer against an update server file,
 * PluginFactory loading from explicit sources, and AgentManager's start and stop. The test plugin
 * types give the factory a known set of two concrete types plus an abstract one it must skip.
 * Parallel runs are switched off for the whole assembly, because these tests change process-wide
 * state: environment variables and Console.Out.
 */
using IMSilentUpdate;
using Torritix.Client.DTHUtility;
using Torritix.Client.DTHUtility.Models;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.UnifiedAgent.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Net10.Tests;

public interface ITestPlugin : IFrameworkPlugin;

public class FirstTestPlugin : ITestPlugin;

public class SecondTestPlugin : ITestPlugin;

/// <summary>
/// Implements the interface but is abstract, so Load's filter must exclude it, or CreateInstance
/// would throw on it.
/// </summary>
public abstract class AbstractTestPlugin : ITestPlugin;

public class UpdateFlowTests
{
    [Theory]
    [InlineData("plugins", "installed 6.1.0.0, latest 6.2.0.0: update available")]
    [InlineData("missing-folder", "Update service plugin not found; skipping update check.")]
    public void Initialize_ChecksForUpdateThroughPluginAndStopsAgent(string pluginsFolder, string expected)
    {
        // The agent reads this variable as its installed plugins folder. The second case names a
        // folder that does not exist, which leads to the not-found message.
        Environment.SetEnvironmentVariable("TORRITIX_AGENT_PLUGINS", Path.Combine(AppContext.BaseDirectory, pluginsFolder));
        var serverFile = Path.GetTempFileName();
        File.WriteAllLines(serverFile, ["installed=6.1.0.0", "latest=6.2.0.0"]);
        Environment.SetEnvironmentVariable("AWCC_UPDATE_SERVER_FILE", serverFile);
        var output = new StringWriter();
        Console.SetOut(output);

        new UnifiedAgentInitializer().Initialize();

        // Locks Console.Out, the synchronized writer that SetOut installs, so reading the buffer
        // cannot overlap a write from another thread.
        string Output() { lock (Console.Out) return output.ToString(); }
        // Waits up to 60 seconds for the agent's stop message; on timeout, the captured output
        // becomes the assertion message.
        Assert.True(SpinWait.SpinUntil(() => Output().Contains("agent stopped"), TimeSpan.FromSeconds(60)), Output());
        Assert.Contains(expected, Output());
    }

    [Fact]
    public async Task GetFromSources_IsEmptyWithoutSourcesOrWithoutThePluginType()
    {
        var factory = new PluginFactory(new AgentManager());

        Assert.Empty(await factory.GetFromSources<ITestPlugin>([]));
        // An assembly without ITestPlugin implementations and a missing folder both contribute
        // nothing.
        Assert.Empty(await factory.GetFromSources<ITestPlugin>([typeof(AgentState).Assembly.Location, "missing-folder"]));
    }

    [Fact]
    public async Task GetFromSources_CreatesEveryConcreteImplementation()
    {
        var plugins = await new PluginFactory(new AgentManager()).GetFromSources<ITestPlugin>([typeof(ITestPlugin).Assembly.Location]);

        // Sorts by name so the check does not depend on the order in which types are found;
        // AbstractTestPlugin must not appear.
        Assert.Equal([typeof(FirstTestPlugin), typeof(SecondTestPlugin)], plugins.Select(plugin => plugin.GetType()).OrderBy(type => type.Name));
    }

    [Fact]
    public async Task AgentManager_ConfigureAsyncStartsTheAgentAndStopAgentEndsIt()
    {
        var manager = new AgentManager();

        var agent = await manager.ConfigureAsync(new UnifiedAgentConfigWindows(Guid.NewGuid(), Guid.NewGuid()));
        Assert.Equal(AgentState.Started, agent.State);
        Assert.Same(agent, manager.Agent);

        manager.StopAgent();
        // StopAgent joins the agent's thread, so the state is already Stopped when this check
        // runs.
        Assert.Equal(AgentState.Stopped, agent.State);
    }
}
