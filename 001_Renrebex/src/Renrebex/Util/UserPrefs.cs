/*
 * Reads and writes the app's own small settings (ints and bools) on the engine's PlayerPrefs.
 * A bool is kept as the int 1 or 0. Values reach the disk when SaveDelayed is called, and the
 * engine also writes them when the app pauses or quits.
 */
using UnityEngine;

namespace Renrebex.Util {

  public static class UserPrefs {

    public static int GetInt(string key, int defaultValue) {
      return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value) {
      PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false) {
      return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value) {
      PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static void Remove(string key) {
      PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Writes the values set so far to the disk.
    /// </summary>
    public static void SaveDelayed() {
      PlayerPrefs.Save();
    }
  }
}
