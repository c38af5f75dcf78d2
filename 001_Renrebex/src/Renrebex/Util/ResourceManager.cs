/*
 * Loads the game's resources by path through the engine's Resources, and frees the ones no
 * longer in use.
 */
using UnityEngine;

namespace Renrebex.Util {

  public static class ResourceManager {

    /// <summary>
    /// Returns null when nothing of type T lies at path.
    /// </summary>
    public static T Load<T>(string path) where T : Object {
      return Resources.Load<T>(path);
    }

    public static void UnloadUnusedResources() {
      Resources.UnloadUnusedAssets();
    }
  }
}
