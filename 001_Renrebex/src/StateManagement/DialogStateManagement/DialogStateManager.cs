/*
 * State machine for dialogs: its current state is the open dialog, and no state means no dialog.
 * Opening a dialog changes to its state, closing changes to none. It follows the game state
 * manager it is given: a dialog marked with CloseDialogOnMainStateExit stays open until the game
 * state exits, and then closes.
 */
namespace StateManagement.DialogStateManagement {

  using Renrebex.MiniGameTemplate.GameState;

  public abstract class DialogStateManager<TState, TAction> : StateManager<TState, TAction> where TState : StateManager<TState, TAction>.State {

    private MgtGameStateManager MonitoredGameStateManager;

    private bool CloseOnMainStateExit;

    /// <summary>
    /// The game state manager whose state exits this manager follows.
    /// </summary>
    public MgtGameStateManager GameStateManager {
      get { return MonitoredGameStateManager; }
      set {
        MonitoredGameStateManager = value;
        MonitoredGameStateManager.OnStateExit += OnMainStateExit;
      }
    }

    public bool OpenDialog(TState dialogState) {
      return OpenDialog(dialogState, null);
    }

    /// <summary>
    /// Changes to the dialog's state, in place of any open dialog.
    /// </summary>
    public virtual bool OpenDialog(TState dialogState, object data) {
      return ChangeState(dialogState, data);
    }

    public bool CloseCurrentDialogIfPresent() {
      return CloseCurrentDialogIfPresent(null);
    }

    /// <summary>
    /// Returns false when no dialog is open or the change to no state is refused.
    /// </summary>
    public virtual bool CloseCurrentDialogIfPresent(object data) {
      if (CurrentState == null) {
        return false;
      }

      return ChangeState(null, data);
    }

    /// <summary>
    /// Keeps the open dialog until the game state exits, so it stays over the screen that is
    /// being left.
    /// </summary>
    public void CloseDialogOnMainStateExit() {
      CloseOnMainStateExit = true;
    }

    public virtual void OnGameStateExit(object state, object data) {
      if (CloseOnMainStateExit) {
        CloseOnMainStateExit = false;
        CloseCurrentDialogIfPresent();
      }
    }

    private void OnMainStateExit(BaseGameState nextState, object data) {
      OnGameStateExit(nextState, data);
    }
  }
}
