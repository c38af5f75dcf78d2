/*
 * Tests the rules of the state framework that every screen and dialog rests on: pre-enter
 * redirects, one action per update, blocked changes, the change to no state, scene-loading changes,
 * dialogs opening and closing, back routing and the auto-open queues of the common rooms.
 */
using System.Reflection;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.GameState.DialogState.Rewards;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using StateManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Renrebex.Tests
{
    public class StateFrameworkTests
    {
        /// <summary>
        /// A dialog state without a dialog, whose answers and entry behaviour a test sets.
        /// </summary>
        private class ProbeDialogState : BaseDialogState
        {
            public BaseDialogState RedirectTo;
            public BaseDialogState ChangeOnEnterTo;
            public bool CloseOnEnter;
            public bool ChangeOnEnterResult;
            public int EnterCount;
            public bool Openable = true;

            public ProbeDialogState(MgtDialogStateManager stateManager) : base(stateManager)
            {
            }

            public override bool CanOpen()
            {
                return Openable;
            }

            public override BaseDialogState OnPreEnter(BaseDialogState previousState, object data)
            {
                return RedirectTo ?? base.OnPreEnter(previousState, data);
            }

            public override void OnEnter(BaseDialogState previousState, object data)
            {
                EnterCount++;
                if (ChangeOnEnterTo != null || CloseOnEnter)
                {
                    ChangeOnEnterResult = ChangeState(ChangeOnEnterTo);
                }
            }

            public override void OnAction(DialogAction dialogAction, object data)
            {
                ChangeState();
            }
        }

        /// <summary>
        /// A game state of the menu's level that can be queued to open on its own.
        /// </summary>
        private class QueuedGameState : BaseGameState, IAutoOpenState
        {
            public bool Openable;
            public bool Clears;

            public QueuedGameState(MgtGameStateManager stateManager) : base(stateManager)
            {
            }

            public override string LevelName
            {
                get { return Level.Menu.Name; }
            }

            public bool CanOpen()
            {
                return Openable;
            }

            public bool AutoClear()
            {
                return Clears;
            }
        }

        private static MgtGameStateManager Game
        {
            get { return Main.Instance.GameStateManager; }
        }

        private static MgtDialogStateManager Dialogs
        {
            get { return Main.Instance.DialogStateManager; }
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);
        }

        /// <summary>
        /// Creates the main scene's GUI with its dialog container, as MainScene holds it.
        /// </summary>
        private static MainSceneGuiController CreateGui()
        {
            GameObject gui = new GameObject("MainSceneGui");
            gui.SetActive(false);
            MainSceneGuiController controller = gui.AddComponent<MainSceneGuiController>();
            controller.DialogContainer = new GameObject("DialogContainer");
            controller.DialogContainer.transform.SetParent(gui.transform, false);
            controller.ButtonDebug2 = new GameObject("ButtonDebug2");
            controller.ButtonDebug2.transform.SetParent(gui.transform, false);
            gui.SetActive(true);
            return controller;
        }

        /// <summary>
        /// Registers a dialog prefab under the dialogs' resource path; setUp fills its fields
        /// before it becomes an asset.
        /// </summary>
        private static void RegisterDialog<TController>(string dialogName, System.Action<TController> setUp)
            where TController : DialogController
        {
            GameObject prefab = new GameObject(dialogName);
            prefab.SetActive(false);
            TController controller = prefab.AddComponent<TController>();
            setUp(controller);
            EngineHost.RegisterResource("UI/Dialogs/" + dialogName, prefab);
            prefab.SetActive(true);
        }

        private static void RegisterNoInternetDialog()
        {
            RegisterDialog<NoInternetConnectionDialogController>("NoInternetConnectionDialog", controller =>
            {
                GameObject button = new GameObject("CloseButton");
                button.transform.SetParent(controller.transform, false);
                SetField(controller, "CloseButton", button.AddComponent<DialogActionButton>());
            });
        }

        private static void RegisterRewardBanner()
        {
            RegisterDialog<DialogController>("NotificationBanner", controller =>
            {
                NotificationBannerUIController banner =
                    controller.gameObject.AddComponent<NotificationBannerUIController>();
                SetField(banner, "Text", controller.gameObject.AddComponent<Text>());
            });
        }

        [Fact]
        public void SceneLoadingChange_WaitsForItsLevel_ThenExitsAndEnters()
        {
            TestGame.Boot();
            Assert.Same(Game.MenuState, Game.CurrentState);

            Assert.True(Game.FireAction(GameAction.OpenPreferences));
            EngineHost.RunFrame();

            // The level is loading: the menu is still current and no action is taken meanwhile.
            Assert.Same(Game.MenuState, Game.CurrentState);
            Assert.Same(Game.PreferencesState, Game.NextState);
            Assert.True(StateManager.StateChanging);
            Assert.False(Game.FireAction(GameAction.Close));

            EngineHost.RunFrame();

            Assert.Equal("Preferences", SceneManager.GetActiveScene().name);
            Assert.Same(Game.PreferencesState, Game.CurrentState);
            Assert.Same(Game.MenuState, Game.PreviousState);
            Assert.False(StateManager.StateChanging);
            Assert.Same(Main.Instance.SceneStateManager.AngelaHideSceneState,
                Main.Instance.SceneStateManager.CurrentState);
        }

        [Fact]
        public void FireAction_TakesOneActionPerUpdate()
        {
            TestGame.Boot();
            Assert.True(Game.FireAction(GameAction.OpenPreferences));
            EngineHost.RunFrames(2);

            Assert.True(Game.FireAction(GameAction.NativeDevelSettings));
            Assert.True(StateManager.ActionTriggeredInUpdate);
            Assert.False(Game.FireAction(GameAction.Close));
            Assert.Same(Game.PreferencesState, Game.CurrentState);

            // Another manager still takes its own action in the same update.
            ProbeDialogState dialog = new ProbeDialogState(Dialogs);
            Assert.True(Dialogs.OpenDialog(dialog));
            Assert.True(Dialogs.FireAction(DialogAction.Close));
            Assert.Null(Dialogs.CurrentState);

            EngineHost.RunFrame();
            Assert.False(StateManager.ActionTriggeredInUpdate);
            Assert.True(Game.FireAction(GameAction.Close));
            EngineHost.RunFrames(2);
            Assert.Same(Game.MenuState, Game.CurrentState);
        }

        [Fact]
        public void ChangeToNoState_QuitsTheApp()
        {
            TestGame.Boot();

            Assert.True(Game.FireAction(GameAction.BackButton));

            Assert.Null(Game.CurrentState);
            Assert.Same(Game.MenuState, Game.PreviousState);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void PreEnterRedirect_AndChangesAskedForWhileEntering()
        {
            TestGame.Boot();
            ProbeDialogState redirecting = new ProbeDialogState(Dialogs);
            ProbeDialogState target = new ProbeDialogState(Dialogs);
            redirecting.RedirectTo = target;

            // OnPreEnter leads the change to another state, and only that one is entered.
            Assert.True(Dialogs.OpenDialog(redirecting));
            Assert.Same(target, Dialogs.CurrentState);
            Assert.Equal(0, redirecting.EnterCount);
            Assert.Equal(1, target.EnterCount);

            // While a dialog is being entered, a change to another dialog is blocked, and a close
            // goes through.
            ProbeDialogState opener = new ProbeDialogState(Dialogs) { ChangeOnEnterTo = target };
            Assert.True(Dialogs.OpenDialog(opener));
            Assert.False(opener.ChangeOnEnterResult);
            Assert.Same(opener, Dialogs.CurrentState);

            ProbeDialogState closer = new ProbeDialogState(Dialogs) { CloseOnEnter = true };
            Assert.True(Dialogs.OpenDialog(closer));
            Assert.True(closer.ChangeOnEnterResult);
            Assert.Null(Dialogs.CurrentState);
        }

        [Fact]
        public void Dialog_OpensUnderTheContainer_ClosesOnItsButton_AndTakesTheBackKey()
        {
            TestGame.Boot();
            MainSceneGuiController gui = CreateGui();
            RegisterNoInternetDialog();
            NoInternetConnectionDialogState dialogState = Dialogs.NoInternetConnectionDialogState;
            bool closed = false;

            Assert.True(Dialogs.OpenDialog(dialogState, (CallbackOnNoInternetConnectionDialogClose) (() => closed = true)));
            NoInternetConnectionDialogController controller = dialogState.NoInternetConnectionDialogController;
            Assert.Same(dialogState, Dialogs.CurrentState);
            Assert.Same(gui.DialogContainer.transform, controller.transform.parent);

            EngineHost.RunFrame();
            EngineHost.Click(controller.GetComponentInChildren<DialogActionButton>().gameObject);
            EngineHost.RunFrame();

            Assert.True(closed);
            Assert.Null(Dialogs.CurrentState);
            Assert.True(controller == null);

            // The back key goes to the open dialog, which closes, and the menu stays.
            Assert.True(Dialogs.OpenDialog(dialogState));
            EngineHost.RunFrame();
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();

            Assert.Null(Dialogs.CurrentState);
            Assert.Same(Game.MenuState, Game.CurrentState);
            Assert.False(EngineHost.QuitRequested);
        }

        [Fact]
        public void CommonRoom_OpensQueuedRewardsOneByOne_AfterTheOpenDialog()
        {
            TestGame.Boot();
            CreateGui();
            RegisterRewardBanner();

            Dialogs.AutoOpenRewardDialog(new RewardData(50, "Coins"));
            Dialogs.AutoOpenRewardDialog(new RewardData(2, "Moves"));
            EngineHost.RunFrame();

            BaseDialogState first = Dialogs.CurrentState;
            Assert.IsType<RewardDialogState>(first);
            Text text = MainSceneGuiController.Instance.DialogContainer.GetComponentInChildren<Text>();
            Assert.Equal("Coins 50", text.text);

            // The open banner blocks the second one until it closes.
            EngineHost.RunFrames(2);
            Assert.Same(first, Dialogs.CurrentState);

            Assert.True(Dialogs.FireAction(DialogAction.Close));
            EngineHost.RunFrames(2);
            Assert.NotSame(first, Dialogs.CurrentState);
            Assert.IsType<RewardDialogState>(Dialogs.CurrentState);

            // Reward banners clear themselves from the queue once open.
            Assert.True(Dialogs.FireAction(DialogAction.Close));
            EngineHost.RunFrames(3);
            Assert.Null(Dialogs.CurrentState);
        }

        [Fact]
        public void CommonRoom_QueuedDialogWaitsForCanOpen_AndStaysQueuedWithoutAutoClear()
        {
            TestGame.Boot();
            ProbeDialogState queued = new ProbeDialogState(Dialogs) { Openable = false };

            Dialogs.AutoOpenDialogOnCommonRooms(queued);
            EngineHost.RunFrames(2);
            Assert.Null(Dialogs.CurrentState);

            queued.Openable = true;
            EngineHost.RunFrame();
            Assert.Same(queued, Dialogs.CurrentState);

            // AutoClear is false, so the dialog opens again after it was closed.
            Assert.True(Dialogs.FireAction(DialogAction.Close));
            Assert.Null(Dialogs.CurrentState);
            EngineHost.RunFrames(2);
            Assert.Same(queued, Dialogs.CurrentState);
            Assert.Equal(2, queued.EnterCount);
        }

        [Fact]
        public void CommonRoom_QueuedGameState_WaitsForDialogAndCanOpen_OrIsClearedByAutoClear()
        {
            TestGame.Boot();
            QueuedGameState cleared = new QueuedGameState(Game) { Clears = true };
            Game.AddAutoOpenCommonRoomState(cleared);
            EngineHost.RunFrame();
            cleared.Openable = true;
            EngineHost.RunFrames(2);
            Assert.Same(Game.MenuState, Game.CurrentState);

            QueuedGameState queued = new QueuedGameState(Game);
            Game.AddAutoOpenCommonRoomState(queued);
            EngineHost.RunFrames(2);
            Assert.Same(Game.MenuState, Game.CurrentState);

            ProbeDialogState dialog = new ProbeDialogState(Dialogs);
            Assert.True(Dialogs.OpenDialog(dialog));
            queued.Openable = true;
            EngineHost.RunFrames(2);
            Assert.Same(Game.MenuState, Game.CurrentState);

            Assert.True(Dialogs.FireAction(DialogAction.Close));
            EngineHost.RunFrames(2);
            Assert.Same(queued, Game.CurrentState);
        }
    }
}
