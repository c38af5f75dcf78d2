namespace Renrebex.Logic.SceneStateMachineInternal {
  /// <summary>
  /// Flags specifying special characteristics of scene states.
  /// </summary>
  [System.FlagsAttribute]
  public enum SceneStateFlags {
    /// <summary>
    /// The scene state support preloading.
    /// </summary>
    Preload = 1 << 0,

    /// <summary>
    /// This scene state scene is not destroyed on context switch
    /// using using GameObject.DontDestroyOnLoad method.
    /// </summary>
    Persistent = 1 << 1,

    /// <summary>
    /// This scene state will not be destroyed when state machine exits it's state,
    /// instead GameObject.SetActive(false) method will be called on it's content.
    /// When entering an already loaded scene with KeepActive flag, GameObject.SetActive(true)
    /// method will be called on it's content.
    /// </summary>
    KeepActive = 1 << 2,

    /// <summary>
    /// The scene state will free unused resources when exiting state.
    /// </summary>
    FreeResources = 1 << 3,

    /// <summary>
    /// Flag specifying that scene state should start preloading the next call or ASAP
    /// after preloadable state is entered.
    /// </summary>
    StartPreload = 1 << 4
  }
}
