/*
 * The state machine every screen, dialog and scene runs on. A manager holds one current state and
 * changes it through ChangeState: the next state may redirect the change in OnPreEnter, the
 * current state is pre-exited and exited, then the next one entered, and each step raises its
 * event. A change to no state ends in ToNullState. Actions go to the current state, at most one per
 * manager in each update and none while a change runs. The static StateManager sums up all managers
 * for input code and clears the per-update flags in AfterUpdate, which Main calls from LateUpdate.
 * With debug logging on, each manager logs every state it changes to under its Tag.
 */
namespace StateManagement {

  using Renrebex.Util;
  using UnityEngine;

  /// <summary>
  /// Handler of the state events. Enter events pass the previous state, exit events the next one,
  /// as the matching State methods receive them.
  /// </summary>
  public delegate void StateEventHandler<TState>(TState state, object data);

  /// <summary>
  /// What all state managers have in common within the current update.
  /// </summary>
  public static class StateManager {

    private static int ChangingStateManagers;

    /// <summary>
    /// True while any state manager has a state change running.
    /// </summary>
    public static bool StateChanging {
      get { return ChangingStateManagers > 0; }
    }

    /// <summary>
    /// True once any state manager has taken an action in this update.
    /// </summary>
    public static bool ActionTriggeredInUpdate { get; private set; }

    /// <summary>
    /// Counts the updates, so managers can tell whether their own flags belong to this update.
    /// </summary>
    internal static int UpdateCount { get; private set; }

    /// <summary>
    /// Ends the update: from now on every manager may take an action again.
    /// </summary>
    public static void AfterUpdate() {
      ActionTriggeredInUpdate = false;
      UpdateCount++;
    }

    internal static void SetStateChanging(bool changing) {
      ChangingStateManagers += changing ? 1 : -1;
    }

    internal static void SetActionTriggered() {
      ActionTriggeredInUpdate = true;
    }
  }

  public abstract class StateManager<TState, TAction> where TState : StateManager<TState, TAction>.State {

    /// <summary>
    /// Base of the states of one manager. Every lifecycle method does nothing by default, and
    /// OnPreEnter keeps the change on this state.
    /// </summary>
    public abstract class State {

      private readonly StateManager<TState, TAction> Manager;

      protected State(StateManager<TState, TAction> stateManager) {
        Manager = stateManager;
      }

      /// <summary>
      /// Changes to no state, which closes a dialog or ends the game.
      /// </summary>
      protected bool ChangeState() {
        return Manager.ChangeState(null, null);
      }

      protected bool ChangeState(TState nextState) {
        return Manager.ChangeState(nextState, null);
      }

      protected bool ChangeState(TState nextState, object data) {
        return Manager.ChangeState(nextState, data);
      }

      /// <summary>
      /// Returns the state to enter instead of this one; another state redirects the change.
      /// </summary>
      public virtual TState OnPreEnter(TState previousState, object data) {
        return this as TState;
      }

      public virtual void OnEnter(TState previousState, object data) {
      }

      public virtual void OnPreExit(TState nextState, object data) {
      }

      public virtual void OnExit(TState nextState, object data) {
      }

      public virtual void OnAction(TAction action, object data) {
      }

      public virtual void OnUpdate() {
      }

      public virtual void OnAppPause() {
      }

      public virtual void OnAppResume() {
      }
    }

    private bool Changing;

    private int ActionUpdate = -1;

    public event StateEventHandler<TState> OnStatePreExit;
    public event StateEventHandler<TState> OnStatePreEnter;
    public event StateEventHandler<TState> OnStateExit;
    public event StateEventHandler<TState> OnStateEnter;

    protected virtual string Tag {
      get { return GetType().Name; }
    }

    public TState CurrentState { get; protected set; }

    /// <summary>
    /// The state a running change leads to.
    /// </summary>
    public TState NextState { get; protected set; }

    public TState PreviousState { get; protected set; }

    /// <summary>
    /// True from the start of a change until its next state is current.
    /// </summary>
    protected bool StateChanging {
      get { return Changing; }
      private set {
        if (Changing != value) {
          Changing = value;
          StateManager.SetStateChanging(value);
        }
      }
    }

    /// <summary>
    /// True once this manager has taken an action in the current update.
    /// </summary>
    protected bool ActionTriggeredInUpdate {
      get { return ActionUpdate == StateManager.UpdateCount; }
    }

    /// <summary>
    /// True while the states' methods of a change run, so a change asked for from inside them is
    /// known as one.
    /// </summary>
    protected bool StateChangedInternal { get; private set; }

    /// <summary>
    /// True while an action is executed; a change made meanwhile counts as this update's action.
    /// </summary>
    protected bool OnActionExecuting { get; set; }

    /// <summary>
    /// Hands the action to the current state. Refused with no current state, while a change runs
    /// or once this manager took an action in this update.
    /// </summary>
    public virtual bool FireAction(TAction action, object data = null) {
      if (CurrentState == null || StateChanging || ActionTriggeredInUpdate) {
        return false;
      }

      SetActionTriggered();
      OnActionExecuting = true;
      try {
        CurrentState.OnAction(action, data);
      } finally {
        OnActionExecuting = false;
      }
      return true;
    }

    /// <summary>
    /// Runs the change: OnPreEnter of the next state (following redirects), OnPreExit of the
    /// current one, then exit and enter unless DelayStateChange keeps the change waiting.
    /// </summary>
    protected virtual bool ChangeState(TState newState, object data) {
      if (StateChanging || BlockStateChange(newState)) {
        return false;
      }

      if (OnActionExecuting) {
        SetActionTriggered();
      }

      StateChanging = true;
      bool changedInternal = StateChangedInternal;
      StateChangedInternal = true;
      try {
        NextState = newState;
        while (NextState != null) {
          TState redirectedState = NextState.OnPreEnter(CurrentState, data);
          if (redirectedState == NextState) {
            break;
          }
          NextState = redirectedState;
        }

        if (CurrentState != null) {
          CurrentState.OnPreExit(NextState, data);
          if (OnStatePreExit != null) {
            OnStatePreExit(NextState, data);
          }
        }

        if (NextState != null && OnStatePreEnter != null) {
          OnStatePreEnter(CurrentState, data);
        }

        if (!DelayStateChange(data)) {
          FinishStateChange(data);
        }
      } finally {
        StateChangedInternal = changedInternal;
      }
      return true;
    }

    /// <summary>
    /// True keeps the change waiting after the pre-exit; FinishStateChange then ends it later.
    /// </summary>
    protected virtual bool DelayStateChange(object data) {
      return false;
    }

    /// <summary>
    /// Exits the current state and enters the next one, or calls ToNullState when there is none.
    /// The change is over before the next state's OnEnter runs, so that state may change again.
    /// </summary>
    protected void FinishStateChange(object data) {
      TState previousState = CurrentState;
      TState nextState = NextState;
      bool changedInternal = StateChangedInternal;
      StateChangedInternal = true;
      try {
        try {
          if (previousState != null) {
            previousState.OnExit(nextState, data);
            if (OnStateExit != null) {
              OnStateExit(nextState, data);
            }
          }
        } finally {
          PreviousState = previousState;
          CurrentState = nextState;
          NextState = null;
          StateChanging = false;
        }

        if (O7Log.DebugEnabled) {
          Debug.Log(Tag + ": " + (nextState == null ? "no state" : nextState.GetType().Name));
        }

        if (nextState == null) {
          ToNullState();
          return;
        }

        // The event comes first, so its listeners hear of this entry before any change that the
        // state itself makes in OnEnter.
        if (OnStateEnter != null) {
          OnStateEnter(previousState, data);
        }
        nextState.OnEnter(previousState, data);
      } finally {
        StateChangedInternal = changedInternal;
      }
    }

    private void SetActionTriggered() {
      ActionUpdate = StateManager.UpdateCount;
      StateManager.SetActionTriggered();
    }

    /// <summary>
    /// True refuses the change to nextState.
    /// </summary>
    protected virtual bool BlockStateChange(TState nextState) {
      return false;
    }

    /// <summary>
    /// Called when a change has left the manager without a state.
    /// </summary>
    protected virtual void ToNullState() {
    }

    /// <summary>
    /// Returns whether the back press was handled.
    /// </summary>
    public virtual bool OnBackPress() {
      return false;
    }

    public virtual void OnUpdate() {
      if (CurrentState != null) {
        CurrentState.OnUpdate();
      }
    }

    public virtual void OnAppPause() {
      if (CurrentState != null) {
        CurrentState.OnAppPause();
      }
    }

    public virtual void OnAppResume() {
      if (CurrentState != null) {
        CurrentState.OnAppResume();
      }
    }
  }
}
