/*
 * Declares a framework plugin that sends an event by tag, optionally with a string or key-value
 * payload.
 */
using Torritix.Client.Framework.Common;

namespace AWCC.DTHPlugins.TelemetryService;

public interface IAWCCTelemetryPlugin : IFrameworkPlugin
{
    Task<bool> SendEventAsync(string eventTypeTag, string? eventValue = null, List<KeyValuePair<string,string>>? complexValue = null);
}
