/*
 * Keeps the one agent that the client works with. ConfigureAsync creates it through CreateAgent,
 * starts its thread and checks every 100 ms until its state is Started before returning it.
 * StopAgent stops that agent's thread.
 */
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Client.DTHUtility
{
    public class AgentManager : IAgentManager
    {
        /// <summary>
        /// Null until CreateAgent runs, and each call to CreateAgent replaces the previous agent;
        /// the null check in StopAgent covers a manager that never created one.
        /// </summary>
        public Agent Agent { get; set; } = null!;

        public async Task<Agent> ConfigureAsync(UnifiedAgentConfigWindows agentConfig)
        {
            CreateAgent(agentConfig).StartThread();
            while (!Agent.State.Equals(AgentState.Started))
            {
                await Task.Delay(100);
            }
            return Agent;
        }

        public Agent CreateAgent(UnifiedAgentConfigWindows agentConfig)
        {
            Agent = new Agent(agentConfig);
            return Agent;
        }

        public void StopAgent()
        {
            Agent?.StopThread();
        }
    }
}
