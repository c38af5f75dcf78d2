namespace StateManagement.DialogStateManagement {

  /// <summary>
  /// Dialog state interface.
  /// </summary>
  public interface IDialogState : IAutoOpenState {
    /// <summary>
    /// <para>Specifies whether this dialog state should block another dialog state.</para>
    /// <para>Decision should be explicitly or implicitly (based on some preset logic, for example priority)
    /// made in CanOpen method. Method BlockOtherDialogs is called when multiple dialog states are in queue and ready to
    /// open (every 1st, 2nd, ..., n-th dialog states will evaluate in DialogStateManager.IsAutoOpenStackOpenable).
    /// This method specifies whether multiple dialogs should display (if returned false)
    /// or only one dialog, the one before the block (if returned true).</para>
    /// </summary>
    /// <returns><c>false</c> if it does not block other dialogs, <c>true</c> if it blocks other dialogs.</returns>
    /// <param name="dialogState">Dialog state which tries to block this dialog state.</param>
    bool BlockOtherDialogs(IDialogState dialogState);

  }
}
