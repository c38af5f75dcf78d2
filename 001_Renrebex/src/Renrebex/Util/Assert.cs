/*
 * Checks the code's own assumptions at run time: each method throws when its check fails, so a
 * broken assumption stops the caller at once instead of failing later.
 */
using System;

namespace Renrebex.Util {

  public static class Assert {

    /// <summary>
    /// Throws when condition is false; the message is formatted with args.
    /// </summary>
    public static void IsTrue(bool condition, string message, params object[] args) {
      if (!condition) {
        throw new InvalidOperationException(args.Length > 0 ? string.Format(message, args) : message);
      }
    }

    public static void NotNull(object obj, string message) {
      if (obj == null) {
        throw new ArgumentNullException(message);
      }
    }
  }
}
