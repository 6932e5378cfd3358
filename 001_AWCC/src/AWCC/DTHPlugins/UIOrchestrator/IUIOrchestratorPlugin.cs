namespace AWCC.DTHPlugins.UIOrchestrator;

using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

public interface IUIOrchestratorPlugin : IFrameworkPlugin
{
    /// <summary>
    /// Raised with a bool payload each time the registered hotkey is pressed.
    /// </summary>
    event EventHandler<bool> OnHotKeyPressed;
    /// <summary>
    /// Raised when the orchestrator asks the host to close; the int payload travels with the
    /// request.
    /// </summary>
    event EventHandler<int> OnCloseAppRequested;

    /// <summary>
    /// Called when plugin is built
    /// </summary>
    Task Start(OrchestratorParams orchestratorParams);

    /// <summary>
    /// Configures various attributes of uiOrchestrator
    /// </summary>
    Task Configure(OrchestratorParams orchestratorParams);

    /// <summary>
    /// Connects to UiOrchestrator named pipe and identifies the caller
    /// </summary>
    Task Connect(int processId);
    
    /// <summary>
    /// Loads AWCC Overlay view
    /// </summary>  
    /// <param name="args">Arguments to split regions or single region of type LeftPanel, RightPanel, BottomCenter etc</param>
    void OpenAWCCOverlay(params string[] args);

    /// <summary>
    /// Opens the main window, passing args through as given.
    /// </summary>
    void OpenAWCC(params string[] args);
}

/// <summary>
/// Flag values can be combined with bitwise OR; None is zero, so it means no modifier and cannot be
/// tested with HasFlag.
/// </summary>
[Flags]
public enum ModifierKeys : int
{
    None    = 0x0000,
    Alt     = 0x0001,
    Control = 0x0002,
    Shift   = 0x0004,
    Windows = 0x0008,
}
