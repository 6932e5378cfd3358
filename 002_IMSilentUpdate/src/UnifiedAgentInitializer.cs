/*
 * Starts an agent from the client framework and waits until it reports Started, then, on a
 * background task, gets an update service plugin through that agent and asks it whether a package
 * manager update is available. Both steps share the agent, its log and the plugin factory through
 * fields. Initialize runs the start synchronously before it queues the check, so the check sees
 * whatever agent the start left behind. The check's finally block stops the agent when the check
 * ends.
 */
using System.Runtime.InteropServices;
using AWCC.DTHPlugins.UpdateService;
using Torritix.Client.DTHUtility;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

namespace IMSilentUpdate
{
    public class UnifiedAgentInitializer
    {
        #region Variables

        /// <summary>
        /// Stays null until the agent has started or the catch in StartUnifiedAgent creates it;
        /// WriteLog and WriteLogError drop messages while it is null.
        /// </summary>
        ILog _agentLog;

        Torritix.Client.Framework.Agent.Agent? _agent;
        public static IPluginFactory? _pluginFactory;

        private IUpdateService? _updateService;
        private string? _availableVersion;

        #endregion

        public void Initialize()
        {
            StartUnifiedAgent();
            // Fire-and-forget async; host can call Initialize synchronously
            _ = Task.Run(InitializeToastNotificationServiceAsync);
        }

        private void StartUnifiedAgent()
        {
            try
            {
                // This is the only entry in the certificate hash list that the agent config
                // receives.
                byte[] certByte = new byte[] { 0xC3, 0x89, 0x1C, 0x73, 0xD0, 0xDF, 0x95, 0x27, 0xA2, 0xBC, 0x75, 0xCD, 0x81, 0xAC, 0xC6, 0x12, 0x78, 0x59, 0x57, 0xEF }; //DCF.cert 
                byte[][] validCertificateHashes = new byte[][] { certByte };


                //* Get Current Assembly 
                var currentlyRunningAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                var riKey = Guid.Parse("8BAA8F7B-85C7-4E91-BA31-5F00BF77D29F");
                // A fresh GUID for each run, passed both to the constructor and as
                // UserProcessMutexGuid, so two runs never share the value.
                var mutex = Guid.NewGuid();
                var agentCfg = new UnifiedAgentConfigWindows(riKey, mutex)
                {
                    ProductName = "IMSilentUpdate",
                    ProductVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(currentlyRunningAssembly.Location).FileVersion,
                    ServiceName = "IMSilentUpdate",
                    UserProcessMutexGuid = mutex,
                    AllowUnelevatedExecution = true,
                    LogPrefixName = "IMSilentUpdate",
                    ValidCertificateHashes = validCertificateHashes

                };

                _agent = new Torritix.Client.Framework.Agent.Agent(agentCfg);

                // The loop below polls State after StartThread instead of assuming the agent is
                // ready as soon as the call returns.
                _agent.StartThread();
                var execute = false;
                var waitCount = 0;
                while (!execute)
                {
                    if (_agent.State.Equals(Torritix.Client.Framework.Interfaces.AgentState.Started))
                    {
                        execute = true;
                    }
                    else
                    {
                        // The throw comes after 100 one-second sleeps (waitCount 0 to 99) without
                        // Started, so about 100 seconds; the catch then logs it and the method
                        // returns without rethrowing.
                        if (waitCount == 100)
                        {
                            throw new Exception("Unable to start DTH Agent.");
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    waitCount++;
                }

                // The log is made once the agent has started; when starting fails, the catch below
                // makes it from the agent so that the error is still written.
                _agentLog = _agent.CreateLog("IMUnifiedAgent");
            }
            catch (Exception ex)
            {
                _agentLog ??= _agent?.CreateLog("IMUnifiedAgent");
                WriteLogError(ex, "Error occurred trying to start Unified Agent");
            }


        }
        /// <summary>
        /// Runs on a thread-pool task and uses _agent as StartUnifiedAgent left it, including after
        /// a failed start.
        /// </summary>
        private async Task InitializeToastNotificationServiceAsync()
        {
            try
            {

                //* Resolve the plugin manager from DTH
                _pluginFactory = new PluginFactory(new AgentManager { Agent = _agent });

                if (_pluginFactory == null)
                {
                    WriteLog("InitializeNotificationHubAsync >> Plugin Factory is empty; skipping update check.");
                    return;
                }

                WriteLog("InitializeNotificationHubAsync >> Resolve UpdateServicePlugin from DTH");
                // Waits up to five minutes; a late plugin turns into a TimeoutException from
                // WithTimeoutAsync, which the first catch logs.
                _updateService = await WithTimeoutAsync(_pluginFactory.GetAsync<IUpdateService>(), TimeSpan.FromMinutes(5));

                if (_updateService == null)
                {
                    WriteLog("InitializeNotificationHubAsync >> Update service plugin not found; skipping update check.");
                    return;
                }

                // The returned value is discarded here.
                await _updateService.IsAWCCPackageManagerUpdateAvailable(true);

            }
            catch (TimeoutException tex)
            {
                WriteLogError(tex, "Timeout while resolving UpdateServicePlugin.");
            }
            catch (Exception ex)
            {
                WriteLogError(ex, "Error occurred trying to launch Toast Notification message pop-up");
            }
            finally
            {
                // The agent is stopped after the check, and also on timeout, error or a missing plugin.
                _agent?.StopThread();
            }
        }
        /// <summary>
        /// Races the task against a delay with Task.WhenAny; if the delay wins it throws and leaves
        /// the task running, otherwise awaiting the finished task returns its value or rethrows its
        /// exception.
        /// </summary>
        static async Task<T> WithTimeoutAsync<T>(Task<T> task, TimeSpan timeout)
        {
            var completed = await Task.WhenAny(task, Task.Delay(timeout));
            if (completed != task)
                throw new TimeoutException("GetAsync<IUpdateService> timed out after 5 minutes.");


            return await task;
        }
        private void WriteLog(string logMessage)
        {
            _agentLog?.Write(LogMsgType.Critical, logMessage);
        }

        private void WriteLogError(Exception ex, string customMessage = null)
        {
            _agentLog?.Error(ex, customMessage);
        }

    }
}
