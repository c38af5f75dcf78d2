/*
 * State machine for the screens of the game, each of which lives in a scene level. A change to a
 * state whose level must load (CanLoadLevel) waits after the pre-exit: the level loads on the next
 * post-render event or update, and the change finishes when the loaded level is reported through
 * OnLevelWasLoaded. The entry state set by Init is entered when its level arrives, or by the first
 * update, which loads it. Queued auto-open states are changed to when the game can take them.
 */
namespace StateManagement.GameStateManagement {

  using System.Collections.Generic;
  using Ad;
  using Renrebex.MiniGameTemplate.GameState.DialogState;
  using Renrebex.Util;
  using UnityEngine.SceneManagement;

  public abstract class GameStateManager<TState, TAction> : StateManager<TState, TAction> where TState : StateManager<TState, TAction>.State {

    /// <summary>
    /// Name of the level to load once the pre-exit has been rendered; null when none waits.
    /// </summary>
    private string LevelToLoad;

    /// <summary>
    /// True while a change waits for its level to be loaded.
    /// </summary>
    private bool WaitingForLevel;

    /// <summary>
    /// True when the level of the coming change is loaded already.
    /// </summary>
    private bool LevelLoaded;

    /// <summary>
    /// Data of the change that waits for its level.
    /// </summary>
    private object ChangeData;

    public MgtDialogStateManager DialogStateManager { get; set; }

    public AdManager AdManager { get; set; }

    protected TState EntryState { get; set; }

    /// <summary>
    /// Data the entry state is entered with.
    /// </summary>
    protected object Data { get; set; }

    /// <summary>
    /// The current state, or the state being changed to while a change runs.
    /// </summary>
    protected TState InclusiveCurrentState { get; set; }

    /// <summary>
    /// True while a change leads to the current state again, which then reloads its level.
    /// </summary>
    protected bool ForceStateReload { get; private set; }

    /// <summary>
    /// Sets the entry state as the state to change to.
    /// </summary>
    public virtual void Init() {
      Pair<TState, object> entryAndData = GetEntryStateAndData();
      Data = entryAndData.Second;
      EntryState = entryAndData.First;
      NextState = EntryState;
      InclusiveCurrentState = NextState;
    }

    protected abstract Pair<TState, object> GetEntryStateAndData();

    /// <summary>
    /// Whether the change to NextState must load a level.
    /// </summary>
    protected abstract bool CanLoadLevel();

    protected abstract string LoadLevelName();

    /// <summary>
    /// Whether a queued state may be changed to now.
    /// </summary>
    public virtual bool CanAutoOpen() {
      return CurrentState != null && !StateChanging && !ActionTriggeredInUpdate;
    }

    /// <summary>
    /// Changes to the first queued state when the game can take it and no dialog is open. A first
    /// state whose CanOpen is false stays queued, unless its AutoClear clears the queue.
    /// </summary>
    protected bool CheckAndOpenStates(List<IAutoOpenState> states) {
      if (states.Count == 0 || !CanAutoOpen() || DialogStateManager.CurrentState != null) {
        return false;
      }

      IAutoOpenState autoOpenState = states[0];
      if (!autoOpenState.CanOpen()) {
        if (autoOpenState.AutoClear()) {
          states.Clear();
        }
        return false;
      }

      states.RemoveAt(0);
      return ChangeState((TState) autoOpenState, null);
    }

    protected override bool ChangeState(TState newState, object data) {
      if (StateChanging) {
        return false;
      }

      ForceStateReload = newState != null && newState == CurrentState;
      return base.ChangeState(newState, data);
    }

    protected override bool DelayStateChange(object data) {
      InclusiveCurrentState = NextState;
      if (NextState == null || LevelLoaded || !CanLoadLevel()) {
        LevelLoaded = false;
        return false;
      }

      LevelToLoad = LoadLevelName();
      WaitingForLevel = true;
      ChangeData = data;
      return true;
    }

    /// <summary>
    /// Loads the level of the waiting change, once the frame after its pre-exit has been drawn.
    /// </summary>
    public void OnStatePreExitPostRenderEvent() {
      if (LevelToLoad == null) {
        return;
      }

      string levelName = LevelToLoad;
      LevelToLoad = null;
      SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// Finishes the change that waits for this level. Without a change or a state, the level is the
    /// entry state's, loaded by the start-up, and the entry state is entered.
    /// </summary>
    public void OnLevelWasLoaded(int level) {
      if (WaitingForLevel && LevelToLoad == null) {
        WaitingForLevel = false;
        FinishStateChange(ChangeData);
      } else if (CurrentState == null && NextState != null && !StateChanging) {
        LevelLoaded = true;
        ChangeState(NextState, Data);
      }
    }

    /// <summary>
    /// Starts the entry state when no level brought it in, and loads a waiting level that no
    /// post-render event has loaded.
    /// </summary>
    public override void OnUpdate() {
      OnStatePreExitPostRenderEvent();

      if (CurrentState == null && NextState != null && !StateChanging) {
        ChangeState(NextState, Data);
      }

      base.OnUpdate();
    }
  }
}
