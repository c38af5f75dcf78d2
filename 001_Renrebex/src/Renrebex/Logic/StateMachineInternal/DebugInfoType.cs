namespace Renrebex.Logic.StateMachineInternal {
  /// <summary>
  /// Type of visual debugging on specified state machine.
  /// </summary>
  public enum DebugInfoType {
    /// <summary>
    /// No visual debugging.
    /// </summary>
    None,

    /// <summary>
    /// Visual debugging is controled by DebugInfo Unity component if it is present.
    /// </summary>
    Default,

    /// <summary>
    /// Detailed visual debugging.
    /// </summary>
    Detailed,

    /// <summary>
    /// Custom visual debugging.
    /// </summary>
    Custom,

    /// <summary>
    /// Custom visual debugging without IMGUI.
    /// </summary>
    CustomNoGUI
  }
}
