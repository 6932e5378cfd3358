// Stand-in for the vendor's unified agent (outside code, not rebuilt): it runs a foreground
// thread until stopped, writes its logs to the console and says where its plugins are.
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Client.Framework.Agent
{
    public class Agent
    {
        private readonly UnifiedAgentConfigWindows _config;
        private readonly ManualResetEventSlim _stop = new();
        private Thread? _thread;

        public Agent(UnifiedAgentConfigWindows config)
        {
            _config = config;
        }

        public AgentState State { get; private set; } = AgentState.Stopped;

        /// <summary>Folder of the plugins installed with the agent.</summary>
        public string InstalledPluginsFolder { get; set; } =
            Environment.GetEnvironmentVariable("TORRITIX_AGENT_PLUGINS") ?? Path.Combine(AppContext.BaseDirectory, "plugins");

        /// <summary>Folder that stands in for the agent's plugin download server.</summary>
        public string? DownloadPluginsFolder { get; set; } = Environment.GetEnvironmentVariable("TORRITIX_AGENT_DOWNLOADS");

        public IEnumerable<string> GetPluginFolders(PluginResolution pluginResolution)
        {
            yield return InstalledPluginsFolder;
            if (pluginResolution == PluginResolution.AllowDownload && DownloadPluginsFolder != null)
                yield return DownloadPluginsFolder;
        }

        /// <summary>Runs the agent on a foreground thread, so the process lives until StopThread.</summary>
        public void StartThread()
        {
            State = AgentState.Starting;
            _thread = new Thread(() =>
            {
                State = AgentState.Started;
                Console.WriteLine($"{_config.LogPrefixName} agent {_config.ProductVersion} started");
                _stop.Wait();
                State = AgentState.Stopped;
                Console.WriteLine($"{_config.LogPrefixName} agent stopped");
            }) { IsBackground = false };
            _thread.Start();
        }

        public void StopThread()
        {
            _stop.Set();
            _thread?.Join();
        }

        public ILog CreateLog(string name) => new ConsoleLog($"{_config.LogPrefixName}.{name}");

        private sealed class ConsoleLog(string name) : ILog
        {
            public void Write(LogMsgType msgType, string message) => Console.WriteLine($"[{name}] {msgType}: {message}");

            public void Error(Exception exception, string? customMessage) => Console.WriteLine($"[{name}] Error: {customMessage} {exception}");
        }
    }
}
