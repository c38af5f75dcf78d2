using System;

namespace User {
  /// <summary>
  /// User state object manager. Emulates DB transactions.
  /// </summary>
  public interface IUserStateManager : IDisposable {
    /// <summary>
    /// Performs save (commit)
    /// </summary>
    void Commit();
 
    /// <summary>
    /// Resets container values with dirty flag to last commited values and clears dirty flag
    /// </summary>
    void Sync();
  }
}
