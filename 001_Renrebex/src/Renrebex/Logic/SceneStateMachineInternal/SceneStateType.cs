namespace Renrebex.Logic.SceneStateMachineInternal {
  /// <summary>
  /// The type of the scene state.
  /// </summary>
  public enum SceneStateType {
    /// <summary>
    /// The scene state is based on a scene.
    /// </summary>
    Scene,

    /// <summary>
    /// The scene state is based on a prefab.
    /// </summary>
    Prefab
  }
}
