/*
 * The rules of the state framework that the jobs leave out: pre-enter redirects, changes asked for
 * while a dialog is entered (BlockStateChange), and the auto-open queues of the common rooms:
 * CanOpen, AutoClear and the open dialog that holds them back. One action per update, the
 * scene-loading change, the change to no state, dialogs opening and closing and back routing are
 * in the jobs' tests (Job02, Job04, Job05, Job36).
 */
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.GameState.DialogState.Rewards;
using StateManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class StateFrameworkTests
    {
        /// <summary>
        /// A dialog state without a dialog, whose redirect, change on entry and CanOpen a test sets:
        /// no dialog of the project redirects, changes state while it is entered or waits to open.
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
        /// A game state of the menu's level that can be queued to open on its own: no game state of
        /// the project is one.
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

        [Fact]
        public void PreEnterRedirect_AndChangesAskedForWhileEntering()
        {
            MgtDialogStateManager dialogs = TestGame.Boot().DialogStateManager;
            ProbeDialogState redirecting = new ProbeDialogState(dialogs);
            ProbeDialogState target = new ProbeDialogState(dialogs);
            redirecting.RedirectTo = target;

            // OnPreEnter leads the change to another state, and only that one is entered.
            Assert.True(dialogs.OpenDialog(redirecting));
            Assert.Same(target, dialogs.CurrentState);
            Assert.Equal(0, redirecting.EnterCount);
            Assert.Equal(1, target.EnterCount);

            // While a dialog is being entered, a change to another dialog is blocked, and a close
            // goes through.
            ProbeDialogState opener = new ProbeDialogState(dialogs) { ChangeOnEnterTo = target };
            Assert.True(dialogs.OpenDialog(opener));
            Assert.False(opener.ChangeOnEnterResult);
            Assert.Same(opener, dialogs.CurrentState);

            ProbeDialogState closer = new ProbeDialogState(dialogs) { CloseOnEnter = true };
            Assert.True(dialogs.OpenDialog(closer));
            Assert.True(closer.ChangeOnEnterResult);
            Assert.Null(dialogs.CurrentState);
        }

        [Fact]
        public void CommonRoom_OpensQueuedDialogsOneAtATime_OnceTheyCanOpen()
        {
            MgtDialogStateManager dialogs = TestGame.Boot(MainScene.Build).DialogStateManager;
            ProbeDialogState waiting = new ProbeDialogState(dialogs) { Openable = false };
            dialogs.AutoOpenDialogOnCommonRooms(waiting);
            dialogs.AutoOpenRewardDialog(new RewardData(50, "Coins"));
            dialogs.AutoOpenRewardDialog(new RewardData(2, "Moves"));
            EngineHost.RunFrame();

            // The open banner holds the second one back until it closes.
            BaseDialogState first = dialogs.CurrentState;
            Assert.IsType<RewardDialogState>(first);
            EngineHost.RunFrames(2);
            Assert.Same(first, dialogs.CurrentState);
            Assert.True(dialogs.FireAction(DialogAction.Close));
            EngineHost.RunFrames(2);
            Assert.NotSame(first, dialogs.CurrentState);
            Assert.IsType<RewardDialogState>(dialogs.CurrentState);

            // Banners leave the queue once open (AutoClear); the other dialog waits for CanOpen.
            Assert.True(dialogs.FireAction(DialogAction.Close));
            EngineHost.RunFrames(3);
            Assert.Null(dialogs.CurrentState);
            waiting.Openable = true;
            EngineHost.RunFrame();
            Assert.Same(waiting, dialogs.CurrentState);

            // Without AutoClear it stays queued and opens again after it closed.
            Assert.True(dialogs.FireAction(DialogAction.Close));
            EngineHost.RunFrames(2);
            Assert.Same(waiting, dialogs.CurrentState);
            Assert.Equal(2, waiting.EnterCount);
        }

        [Fact]
        public void CommonRoom_QueuedGameState_WaitsForDialogAndCanOpen_OrIsClearedByAutoClear()
        {
            Main main = TestGame.Boot(MainScene.Build);
            MgtGameStateManager game = main.GameStateManager;
            // A state that cannot open yet and clears empties the queue.
            QueuedGameState cleared = new QueuedGameState(game) { Clears = true };
            game.AddAutoOpenCommonRoomState(cleared);
            EngineHost.RunFrame();
            cleared.Openable = true;
            EngineHost.RunFrames(2);
            Assert.Same(game.MenuState, game.CurrentState);

            // One that does not clear waits for CanOpen.
            QueuedGameState queued = new QueuedGameState(game);
            game.AddAutoOpenCommonRoomState(queued);
            EngineHost.RunFrames(2);
            Assert.Same(game.MenuState, game.CurrentState);

            // An open dialog holds it back.
            Assert.True(main.DialogStateManager.OpenDialog(main.DialogStateManager.NoInternetConnectionDialogState));
            queued.Openable = true;
            EngineHost.RunFrames(2);
            Assert.Same(game.MenuState, game.CurrentState);

            Assert.True(main.DialogStateManager.CloseCurrentDialogIfPresent());
            EngineHost.RunFrames(2);
            Assert.Same(queued, game.CurrentState);
        }
    }
}
