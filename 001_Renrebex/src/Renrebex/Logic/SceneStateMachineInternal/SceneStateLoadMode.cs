namespace Renrebex.Logic.SceneStateMachineInternal {
  /// <summary>
  /// The scene state load mode.
  /// </summary>
  public enum SceneStateLoadMode {
    /// <summary>
    /// Synchronous Unity scene and prefab loads.
    /// </summary>
    Default,

    /// <summary>
    /// Asynchronous scene and prefab loads.
    /// </summary>
    Async
  }
}
