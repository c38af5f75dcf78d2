/*
 * Holds the app's log level, from the most detailed (VERBOSE) to the least (ERROR). DebugEnabled
 * says whether debug output is wanted at the current level. SetMainThread records the thread the
 * engine runs the game on.
 */
using System.Threading;

namespace Renrebex.Util {

  public static class O7Log {

    public enum LogLevel {
      VERBOSE,
      DEBUG,
      INFO,
      WARN,
      ERROR
    }

    public static LogLevel Level { get; set; } = LogLevel.DEBUG;

    public static bool DebugEnabled {
      get { return Level <= LogLevel.DEBUG; }
    }

    private static Thread MainThread;

    public static void SetMainThread() {
      MainThread = Thread.CurrentThread;
    }
  }
}
