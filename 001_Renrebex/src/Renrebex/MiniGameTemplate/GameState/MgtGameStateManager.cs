/*
 * Top-level game state manager. It creates one instance of each game state, always starts in the
 * menu state, and decides when a scene level must load. Each frame it runs the base update and
 * ticks the level map's start timer, unless BlockUpdatesOnStart is still set. Accepted actions are
 * recorded as the last triggered action, back presses become BackButton actions, and changing to
 * no state quits the app. Two lists of auto-open states can be filled from outside and checked
 * through the exposed delegates.
 */
using System;
using System.Collections.Generic;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.GameState.DialogState.Rewards;
using Renrebex.MiniGameTemplate.SceneState;
using Renrebex.Util;
using StateManagement;
using StateManagement.GameStateManagement;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState
{
    public class MgtGameStateManager : GameStateManager<BaseGameState, GameAction>
    {
        /// <summary>
        /// User preference key removed by ClearPrefs.
        /// </summary>
        protected const string LastStateKey = "GameStateManager.LastState";

        /// <summary>
        /// Static and true from the start, so OnUpdate does nothing until something sets it to
        /// false.
        /// </summary>
        public static bool BlockUpdatesOnStart = true;

        /// <summary>
        /// Bound in the constructor to the private check methods, so other code can run the checks
        /// without direct access.
        /// </summary>
        public readonly Func<bool> CheckAndOpenCommonRoomStatesFunct;
        public readonly Func<bool> CheckAndOpenRestoreStatesFunct;

        /// <summary>
        /// Auto-open states for the common room and for restore; each list is checked by its own
        /// delegate.
        /// </summary>
        private List<IAutoOpenState> AutoOpenedCommonRoomStates = new List<IAutoOpenState>();
        private List<IAutoOpenState> AutoOpenRestoreStates = new List<IAutoOpenState>();

        public MgtGameStateManager()
        {
            MenuState = new MenuState(this);
            MiniGameState = new MiniGameState(this);
            LevelTreeState = new LevelTreeState(this);
            TestSceneState = new TestSceneState(this);
            PreferencesState = new PreferencesState(this);

            CheckAndOpenCommonRoomStatesFunct = CheckAndOpenCommonRoomStates;
            CheckAndOpenRestoreStatesFunct = CheckAndOpenRestoreStates;
        }

        protected override string Tag
        {
            get { return GetType().Name; }
        }

        public GameAction LastTriggeredAction { private get; set; }

        public MenuState MenuState { get; private set; }
        public MiniGameState MiniGameState { get; private set; }
        public LevelTreeState LevelTreeState { get; private set; }
        public TestSceneState TestSceneState { get; private set; }
        public PreferencesState PreferencesState { get; private set; }

        public static MgtGameStateManager Instance
        {
            get { return Main.Instance.GameStateManager; }
        }

        public override void Init()
        {
            MgtDialogStateManager dialogStateManager = Main.Instance.DialogStateManager;
            // Only the menu state is given the dialog state manager here.
            MenuState.DialogStateManager = dialogStateManager;

            Pair<BaseGameState, object> entryAndData = GetEntryStateAndData();
            // Data is set before EntryState, and the entry state then becomes both NextState and
            // InclusiveCurrentState.
            Data = entryAndData.Second;
            EntryState = entryAndData.First;

            Assert.IsTrue(EntryState != null, "Entry state must never be null");

            NextState = EntryState;

            InclusiveCurrentState = NextState;
        }

        protected override Pair<BaseGameState, object> GetEntryStateAndData()
        {
            // The entry is always the menu state, with this manager as its entry data.
            return new Pair<BaseGameState, object>(MenuState, this);
        }

        public void OnUpdate(float deltaTime)
        {
            // While the flag is set, neither the state machine nor the level map timer advances.
            if (BlockUpdatesOnStart)
            {
                return;
            }

            base.OnUpdate();

            // Ticked every frame whatever state is current; the level map acts only while its
            // countdown is above zero.
            LevelTreeState.OnUpdate(deltaTime);
        }

        public static void ClearPrefs()
        {
            UserPrefs.Remove(LastStateKey);
        }

        public override bool CanAutoOpen()
        {
            if (!base.CanAutoOpen())
            {
                return false;
            }

            return true;
        }

        protected override bool CanLoadLevel()
        {
            // A level loads when the next state's level name is non-null and differs from the
            // current one's (or there is no current state), or when ForceStateReload is set. For
            // example, map to mini-game loads, but a state with the same level name does not
            // unless forced.
            return (NextState.LevelName != null && (CurrentState == null || NextState.LevelName != CurrentState.LevelName))
                   || ForceStateReload;
        }

        protected override string LoadLevelName()
        {
            return NextState.LevelName;
        }

        protected override void ToNullState()
        {
            // Changing to no state quits the app.
            Main.Instance.QuitApp();
        }

        public override bool OnBackPress()
        {
            return FireAction(GameAction.BackButton);
        }

        public override bool FireAction(GameAction gameAction, object data = null)
        {
            // LastTriggeredAction changes only when the base accepted the action.
            bool canDo = base.FireAction(gameAction, data);
            if (canDo)
            {
                LastTriggeredAction = gameAction;
            }

            return canDo;
        }

        private bool CheckAndOpenCommonRoomStates()
        {
            return CheckAndOpenStates(AutoOpenedCommonRoomStates);
        }

        private bool CheckAndOpenRestoreStates()
        {
            return CheckAndOpenStates(AutoOpenRestoreStates);
        }

        public void AddAutoOpenCommonRoomState(IAutoOpenState autoOpenState)
        {
            // Duplicates are not checked, so adding a state twice lists it twice.
            AutoOpenedCommonRoomStates.Add(autoOpenState);
        }

        public void AddAutoOpenRestoreState(IAutoOpenState autoOpenState)
        {
            AutoOpenRestoreStates.Add(autoOpenState);
        }
    }
}
