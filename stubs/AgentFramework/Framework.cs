// Stand-in for the vendor's agent framework types (outside code, not rebuilt): called members only.
namespace Torritix.Client.Framework.Interfaces
{
    public enum AgentState { Stopped, Starting, Started }
}

namespace Torritix.Client.Framework.Common
{
    /// <summary>Marker of a plugin that the agent framework delivers.</summary>
    public interface IFrameworkPlugin
    {
    }

    public enum LogMsgType { Critical }

    public interface ILog
    {
        void Write(LogMsgType msgType, string message);

        void Error(Exception exception, string? customMessage);
    }

    /// <summary>Which plugins are considered: the installed ones only, or also those the agent may download.</summary>
    public enum PluginResolution { LocalOnly, AllowDownload }
}

namespace Torritix.UnifiedAgent.Common
{
    public class UnifiedAgentConfigWindows
    {
        public UnifiedAgentConfigWindows(Guid riKey, Guid mutex)
        {
            UserProcessMutexGuid = mutex;
        }

        public string? ProductName { get; set; }
        public string? ProductVersion { get; set; }
        public string? ServiceName { get; set; }
        public Guid UserProcessMutexGuid { get; set; }
        public bool AllowUnelevatedExecution { get; set; }
        public string? LogPrefixName { get; set; }
        public byte[][]? ValidCertificateHashes { get; set; }
    }

    public class OrchestratorParams
    {
    }
}
