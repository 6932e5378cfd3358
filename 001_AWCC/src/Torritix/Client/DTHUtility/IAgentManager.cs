using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Client.DTHUtility
{
    /// <summary>
    /// Owns one agent: ConfigureAsync and CreateAgent build it from the config, Agent exposes it,
    /// and StopAgent ends it.
    /// </summary>
    public interface IAgentManager
    {
        /// <summary>
        /// Configures the agent
        /// </summary>
        /// <param name="agentConfig">Agent configuration</param>
        /// <returns>Configured agent instance</returns>
        Task<Agent> ConfigureAsync(UnifiedAgentConfigWindows agentConfig);

        /// <summary>
        /// Creates an agent using the provided configuration
        /// </summary>
        /// <param name="agentConfig">Agent configuration</param>
        /// <returns>Agent instance</returns>
        Agent CreateAgent(UnifiedAgentConfigWindows agentConfig);

        /// <summary>
        /// Stops the agent
        /// </summary>
        void StopAgent();

        /// <summary>
        /// Gets the configured Agent
        /// </summary>
        Agent Agent { get; }
    }
}
