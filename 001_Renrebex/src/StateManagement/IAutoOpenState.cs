/*
 * Defines how a queued state decides when to open. The queue owner asks it each frame, and
 * depending on the answers it keeps the state, removes it or clears the whole queue. IDialogState
 * builds on this with a check for blocking other dialogs.
 */
namespace StateManagement {

  /// <summary>
  /// CanOpen runs every frame while the state is queued, so it should be cheap to call. AutoClear
  /// matters only after CanOpen has returned false.
  /// </summary>
  public interface IAutoOpenState {
    /// <summary>
    /// Determines whether auto open state can be opened.
    /// It is called every frame if state is in auto open queue.
    /// </summary>
    /// <returns><c>false</c> if auto open is to be repeated at
    /// a later time, otherwise <c>true</c> if specified state should be removed
    /// from queue.</returns>
    bool CanOpen();
    /// <summary>
    /// Called when auto open queue state is valid for opening but CanOpen
    /// returns false and queue is then automatically cleared.
    /// If auto clear is enabled for auto open state queue, auto open state
    /// will be removed from queue. If it is disabled, queue remain intact.
    /// It is used to determine if auto open state should be cleared if it
    /// fails the CanOpen test or remain in queue until valid state appears.
    /// Typical used in dialog auto open states to stay in queue until valid
    /// state appears.
    /// </summary>
    /// <returns><c>true</c> to auto clear auto open state queue
    /// when auto open state CanOpen returns false, <c>false</c> to preserve
    /// auto open state queue.</returns>
    bool AutoClear();
  }
}
