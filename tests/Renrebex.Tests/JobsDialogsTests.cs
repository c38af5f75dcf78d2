/*
 * One test for each dialog job (jobs.md section D, jobs 30-39): the dialogs load from their
 * prefabs under the main scene's dialog container, and each is driven through the buttons its
 * controller binds, the back key or the device's callbacks.
 */
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.GameState.DialogState.Rewards;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using Renrebex.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Renrebex.Tests
{
    public class JobsDialogsTests
    {
        /// <summary>
        /// Main.Instance is read again on each access, so these properties follow whatever instance
        /// is current after a test boots the scenes or starts play again.
        /// </summary>
        private static MgtDialogStateManager DialogManager
        {
            get { return Main.Instance.DialogStateManager; }
        }

        private static MgtGameStateManager Game
        {
            get { return Main.Instance.GameStateManager; }
        }

        /// <summary>
        /// Ends the running game with the energy spent and presses Restart on the game-over
        /// dialog, which offers the out-of-energy dialog.
        /// </summary>
        private static void RestartWithoutEnergy()
        {
            // The cells are emptied before the game ends, so when Restart is pressed on the
            // game-over dialog there is no cell to pay with; the last assertion checks that
            // Restart then made the out-of-energy dialog current.
            Main.Instance.EnergyController.EmptyAllCells();
            GameController.Instance.GameOver();
            // RunFor runs whole frames: at the default frame time of 1/60 s, 1.5 s is ceil(90 -
            // 0.001) = 90 frames, after which the game-over dialog is up and its button can be
            // clicked.
            EngineHost.RunFor(1.5f);
            Dialogs.Click("RestartButton");
            EngineHost.RunFrame();
            Assert.Same(DialogManager.OutOfEnergyDialogState, DialogManager.CurrentState);
        }

        [Fact]
        public void Job30_ExitConfirmation_QuitConfirmsAfterMoves_ContinueResumes_TutorialQuitsToTheMap()
        {
            TestGame.Play(3);
            GameController game = GameController.Instance;
            MiniGameStateManager miniGame = Main.Instance.MiniGameStateManager;
            // OnClose is called on the UI controller directly, not through a click. The frame run
            // after it is when the pause and the exit confirmation dialog show up.
            game.MyUiController.OnClose();
            EngineHost.RunFrame();
            Assert.Same(miniGame.MiniGamePauseState, miniGame.CurrentState);
            Assert.Same(DialogManager.ExitConfirmationDialogState, DialogManager.CurrentState);

            Dialogs.Click("ContinueButton");
            EngineHost.RunFrame();
            // Continue leaves no dialog open and moves the mini game from pause back to play.
            Assert.Null(DialogManager.CurrentState);
            Assert.Same(miniGame.MiniGamePlayState, miniGame.CurrentState);

            // After a move, Quit asks again, and Yes ends the game: a cell is spent.
            game.OnPogRelease((PogController) game.PogsPool.SpawnedItems[0], Vector3.zero);
            // Once a move has been made, Quit keeps the exit confirmation dialog current rather
            // than leaving, and only YesConfirmButton ends the game.
            game.MyUiController.OnClose();
            EngineHost.RunFrame();
            Dialogs.Click("QuitButton");
            EngineHost.RunFrame();
            Assert.Same(DialogManager.ExitConfirmationDialogState, DialogManager.CurrentState);
            Dialogs.Click("YesConfirmButton");
            // After 90 frames the game has ended: one cell is spent, leaving NumOfCells - 1 full,
            // and the game-over dialog is current.
            EngineHost.RunFor(1.5f);
            Assert.Equal(EnergyController.NumOfCells - 1, Main.Instance.EnergyController.NumOfFullCells);
            Assert.Same(DialogManager.GameOverDialogState, DialogManager.CurrentState);

            // In the tutorial, Quit leaves for the map and marks the tutorial done.
            Assert.True(TestGame.BootScenes().GameStateManager.FireAction(GameAction.StartTutorial));
            EngineHost.RunFrames(2);
            game = GameController.Instance;
            game.MyUiController.OnClose();
            EngineHost.RunFrame();
            Dialogs.Click("QuitButton");
            // Three frames let the move to the level tree finish, with no dialog left open.
            EngineHost.RunFrames(3);
            Assert.Null(DialogManager.CurrentState);
            Assert.Same(Game.LevelTreeState, Game.CurrentState);
            Assert.True(Main.Instance.UserState.TutorialDone);
        }

        [Fact]
        public void Job31_Lose_CountdownRuns_WatchVideoGivesTwoMoves_CloseEndsTheGame()
        {
            TestGame.Play(3);
            GameController game = GameController.Instance;
            int movesLeft = game.PlayerController.MovesLeft;
            // The lose dialog is opened directly with the game as its data, not by running out of
            // moves.
            Assert.True(DialogManager.OpenDialog(DialogManager.LoseDialogState, game));
            EngineHost.RunFor(0.5f);
            // The check is a wide range, not an exact value, so it does not depend on how long the
            // countdown is; it only needs the bar's value after half a second to lie between 0.5
            // and 0.9.
            Assert.InRange(DialogManager.LoseDialogState.LoseDialogController.GetComponentInChildren<MgtProgressBarController>().Value, 0.5f, 0.9f);

            // FreeButton closes the dialog and adds two to the moves read before the dialog
            // opened. Play resumes, and the energy stays full, as a later check shows.
            Dialogs.Click("FreeButton");
            EngineHost.RunFrames(2);
            Assert.Null(DialogManager.CurrentState);
            Assert.Equal(movesLeft + 2, game.PlayerController.MovesLeft);
            Assert.Same(Main.Instance.MiniGameStateManager.MiniGamePlayState, Main.Instance.MiniGameStateManager.CurrentState);
            // The two moves fly in once: landed on the bar, they are not shown again.
            Text extraMoves = game.transform.parent.Find("Canvas/ExtraMoves/ExtraMovesText").GetComponent<Text>();
            Assert.True(extraMoves.enabled);
            // OnBottom is called directly as the landing. 1.1 s is ceil(66 - 0.001) = 66 frames,
            // after which the text is hidden.
            game.MyUiController.ExtraMovesController.OnBottom();
            EngineHost.RunFor(1.1f);
            Assert.False(extraMoves.enabled);
            Assert.Equal(EnergyController.NumOfCells, Main.Instance.EnergyController.NumOfFullCells);

            // Opened the same way again, Close spends a cell and leads to the game-over dialog.
            Assert.True(DialogManager.OpenDialog(DialogManager.LoseDialogState, game));
            EngineHost.RunFrame();
            Dialogs.Click("CloseButton");
            EngineHost.RunFor(1.5f);
            Assert.Equal(EnergyController.NumOfCells - 1, Main.Instance.EnergyController.NumOfFullCells);
            Assert.Same(DialogManager.GameOverDialogState, DialogManager.CurrentState);

            // Left to run out, the countdown ends the game too.
            TestGame.Play(3);
            game = GameController.Instance;
            Assert.True(DialogManager.OpenDialog(DialogManager.LoseDialogState, game));
            // Five seconds (300 frames) pass with no click, and the end is the same as with Close:
            // one cell spent and game over.
            EngineHost.RunFor(5);
            Assert.Equal(EnergyController.NumOfCells - 1, Main.Instance.EnergyController.NumOfFullCells);
            Assert.Same(DialogManager.GameOverDialogState, DialogManager.CurrentState);
        }

        [Fact]
        public void Job32_GameOver_RestartWithEnergyPlaysAgain_WithoutItOffersEnergyOrLeaves_CloseAndBackLeave()
        {
            TestGame.Play(3);
            GameController game = GameController.Instance;
            MiniGameStateManager miniGame = Main.Instance.MiniGameStateManager;
            // A move is made before the game over, so the check below shows the restarted round
            // does not count it: UserMoves is back to 0.
            game.OnPogRelease((PogController) game.PogsPool.SpawnedItems[0], Vector3.zero);
            game.GameOver();
            EngineHost.RunFor(1.5f);
            Assert.Same(miniGame.MiniGameGameOverState, miniGame.CurrentState);
            // While a cell is left, Restart closes the dialog and puts the mini game back into
            // play.
            Dialogs.Click("RestartButton");
            EngineHost.RunFrame();
            Assert.Null(DialogManager.CurrentState);
            Assert.Same(miniGame.MiniGamePlayState, miniGame.CurrentState);
            Assert.Equal(0, game.PlayerController.UserMoves);

            // Out of energy, online with a video loaded, Restart offers the out-of-energy dialog.
            RestartWithoutEnergy();

            // Offline, it leaves the game, as Close and Back do: for the map, or for the menu before
            // the tutorial is done.
            foreach (string button in new[] { "RestartButton", "ExitButton", null })
            {
                TestGame.Play(3);
                // The test device goes offline after Play, on each pass of the loop.
                TestGame.Device.Online = false;
                Main.Instance.EnergyController.EmptyAllCells();
                GameController.Instance.GameOver();
                EngineHost.RunFor(1.5f);
                Assert.Same(DialogManager.GameOverDialogState, DialogManager.CurrentState);
                // TutorialDone is true for the two button passes and false for the Back pass
                // (null). This lets the loop cover both places the game can be left to: the level
                // tree and the menu, as the final assertion picks.
                Main.Instance.UserState.TutorialDone = button != null;
                if (button != null)
                {
                    Dialogs.Click(button);
                }
                else
                {
                    // In the pass where button is null, Escape is pressed through the engine host
                    // instead of a click.
                    EngineHost.PressKey(KeyCode.Escape);
                }
                EngineHost.RunFrames(3);
                Assert.Null(DialogManager.CurrentState);
                Assert.Same(button != null ? Game.LevelTreeState : Game.MenuState, Game.CurrentState);
            }
        }

        [Fact]
        public void Job33_LevelComplete_NextShowsAnInterstitialAndTheNextLevel_CloseOpensTheMap()
        {
            TestGame.Play(1);
            GameController game = GameController.Instance;
            // With the transition type set to CompletedDialog, LevelDone leads to the
            // level-complete dialog after 2.5 s, which is ceil(150 - 0.001) = 150 frames.
            game.LevelTransitionType = LevelTransition.CompletedDialog;
            game.LevelDone();
            EngineHost.RunFor(2.5f);
            Assert.Same(DialogManager.LevelComplateDialogState, DialogManager.CurrentState);

            // The interstitial count is read before Next, so the check counts only the one that
            // Next shows.
            int interstitials = TestGame.Device.InterstitialsShown;
            Dialogs.Click("NextButton");
            EngineHost.RunFrame();
            Assert.Null(DialogManager.CurrentState);
            Assert.Equal(interstitials + 1, TestGame.Device.InterstitialsShown);
            // After Next, the level controller is playing level 2.
            Assert.Equal(2, game.LevelsController.CurrentPlayingLevel);
            Assert.Same(Main.Instance.MiniGameStateManager.MiniGamePlayState, Main.Instance.MiniGameStateManager.CurrentState);

            // The second LevelDone uses the same controller and transition type, so the
            // level-complete dialog comes up again, this time to be closed.
            game.LevelDone();
            EngineHost.RunFor(2.5f);
            Dialogs.Click("CloseButton");
            EngineHost.RunFrames(3);
            Assert.Null(DialogManager.CurrentState);
            Assert.Same(Game.LevelTreeState, Game.CurrentState);
        }

        [Fact]
        public void Job34_OutOfEnergy_VideoGivesAHeartAndARestart_RefillClosesItOrLeadsToGameOver_CloseClosesIt()
        {
            // Only the scenes are booted, so the out-of-energy dialog here is opened outside a
            // game.
            TestGame.BootScenes();
            EnergyController energy = Main.Instance.EnergyController;
            energy.EmptyAllCells();
            Assert.True(DialogManager.OpenDialog(DialogManager.OutOfEnergyDialogState));
            EngineHost.RunFrame();
            // Close and AddCell each take effect without a frame: the dialog is gone when the next
            // assertion runs.
            Dialogs.Click("CloseButton");
            Assert.Null(DialogManager.CurrentState);
            Assert.True(DialogManager.OpenDialog(DialogManager.OutOfEnergyDialogState));
            energy.AddCell();
            Assert.Null(DialogManager.CurrentState);

            // In the game a refill moves on to game over.
            TestGame.Play(3);
            RestartWithoutEnergy();
            // Inside a game, a refilled cell replaces the out-of-energy dialog with the game-over
            // dialog at once.
            Main.Instance.EnergyController.AddCell();
            Assert.Same(DialogManager.GameOverDialogState, DialogManager.CurrentState);

            RestartWithoutEnergy();
            // BuyButton leaves exactly one full cell and, after two frames, play running again
            // with no dialog.
            Dialogs.Click("BuyButton");
            EngineHost.RunFrames(2);
            Assert.Null(DialogManager.CurrentState);
            Assert.Equal(1, Main.Instance.EnergyController.NumOfFullCells);
            Assert.Same(Main.Instance.MiniGameStateManager.MiniGamePlayState, Main.Instance.MiniGameStateManager.CurrentState);
        }

        [Fact]
        public void Job35_PurchaseUnavailable_CloseClosesTheGame_OrOutsideItOffersEnergy()
        {
            TestGame.Play(3);
            RestartWithoutEnergy();
            // Confirm on the out-of-energy dialog leads to the purchase-unavailable dialog after a
            // frame.
            Assert.True(DialogManager.FireAction(DialogAction.Confirm));
            EngineHost.RunFrame();
            Assert.Same(DialogManager.PurchaseUnavailableDialogState, DialogManager.CurrentState);
            // From inside the game, Ok closes the dialog and, after three frames, the game has
            // left for the level tree.
            Dialogs.Click("OkButton");
            EngineHost.RunFrames(3);
            Assert.Null(DialogManager.CurrentState);
            Assert.Same(Game.LevelTreeState, Game.CurrentState);

            // On the map, online with a video loaded, it offers the out-of-energy dialog.
            Assert.True(DialogManager.OpenDialog(DialogManager.PurchaseUnavailableDialogState));
            EngineHost.RunFrame();
            // Outside a game, Ok makes the out-of-energy dialog current at once, with no frame
            // run.
            Dialogs.Click("OkButton");
            Assert.Same(DialogManager.OutOfEnergyDialogState, DialogManager.CurrentState);
        }

        [Fact]
        public void Job36_NoInternet_CloseRunsTheHandedDelegate_OtherwiseNot()
        {
            TestGame.BootScenes();
            int runs = 0;
            // The counter records whether closing the dialog ran the delegate handed to it as
            // data.
            CallbackOnNoInternetConnectionDialogClose onClose = () => runs++;

            // Cancel closes without the delegate; data of another kind clears it.
            Assert.True(DialogManager.OpenDialog(DialogManager.NoInternetConnectionDialogState, onClose));
            Assert.True(DialogManager.FireAction(DialogAction.Cancel));
            EngineHost.RunFrame();
            // Game.MenuState is data of another kind than the delegate, so closing this dialog
            // runs nothing.
            Assert.True(DialogManager.OpenDialog(DialogManager.NoInternetConnectionDialogState, Game.MenuState));
            EngineHost.RunFrame();
            Dialogs.Click("CloseButton");
            Assert.Null(DialogManager.CurrentState);
            Assert.Equal(0, runs);

            Assert.True(DialogManager.OpenDialog(DialogManager.NoInternetConnectionDialogState, onClose));
            EngineHost.RunFrame();
            // The controller is kept before the close, so whether it was unloaded can be checked
            // after the next frame.
            NoInternetConnectionDialogController dialog = DialogManager.NoInternetConnectionDialogState.NoInternetConnectionDialogController;
            Dialogs.Click("CloseButton");
            Assert.Equal(1, runs);

            // The closed dialog is unloaded from the dialog container.
            EngineHost.RunFrame();
            // dialog is never reassigned, so once the controller was live this check can only pass
            // through the == its type defines treating the unloaded object as null; Assert.Null
            // would check the reference itself.
            Assert.True(dialog == null);
        }

        [Fact]
        public void Job37_RewardBanner_WaitsForACommonRoom_ThenShowsTheAmount()
        {
            TestGame.BootScenes();
            Assert.True(Game.FireAction(GameAction.OpenPreferences));
            // Three frames let the preferences screen open before the reward is queued.
            EngineHost.RunFrames(3);

            DialogManager.AutoOpenRewardDialog(new RewardData(3, "Hearts"));
            EngineHost.RunFrames(2);
            // While preferences are open the reward waits, and no dialog opens.
            Assert.Null(DialogManager.CurrentState);

            Assert.True(Game.FireAction(GameAction.Close));
            EngineHost.RunFrames(4);
            Assert.Same(Game.MenuState, Game.CurrentState);
            Assert.IsType<RewardDialogState>(DialogManager.CurrentState);
            // The text puts the name before the amount: RewardData(3, "Hearts") shows as "Hearts
            // 3". The first Text found under the dialog container is the one read.
            Assert.Equal("Hearts 3",
                MainSceneGuiController.Instance.DialogContainer.GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void Job38_NewGame_NextAndPreviousSwitchPanels_BackCancelAndCloseCloseIt()
        {
            TestGame.BootScenes();
            NewGameDialogState newGame = DialogManager.NewGameDialogState;
            Assert.True(DialogManager.OpenDialog(newGame));
            EngineHost.RunFrame();
            // The CurrentLevel text is "Level " followed by the level controller's current level.
            Assert.Equal("Level " + Main.Instance.LevelsManager.LevelsController.CurrentLevel,
                newGame.NewGameDialogController.transform.Find("CurrentLevel").GetComponent<Text>().text);

            // StartNewGameButton swaps the panels: the confirm panel becomes active and the
            // new-game panel inactive. Previous swaps them back.
            Dialogs.Click("StartNewGameButton");
            EngineHost.RunFrame();
            Transform panels = newGame.NewGameDialogController.transform;
            Assert.True(panels.Find("ConfirmPanel").gameObject.activeSelf);
            Assert.False(panels.Find("NewGamePanel").gameObject.activeSelf);
            Assert.True(DialogManager.FireAction(DialogAction.Previous));
            EngineHost.RunFrame();
            Assert.False(panels.Find("ConfirmPanel").gameObject.activeSelf);
            Assert.True(panels.Find("NewGamePanel").gameObject.activeSelf);

            // Continue closes the dialog without a frame being run.
            Dialogs.Click("ContinueButton");
            Assert.Null(DialogManager.CurrentState);
            foreach (DialogAction close in new[] { DialogAction.BackButton, DialogAction.Cancel })
            {
                EngineHost.RunFrame();
                Assert.True(DialogManager.OpenDialog(newGame));
                // BackButton and Cancel each close the dialog at once. A frame runs before each
                // reopening.
                Assert.True(DialogManager.FireAction(close));
                Assert.Null(DialogManager.CurrentState);
            }
        }

        [Fact]
        public void Job39_NativeDialog_ClosesBackToTheCoveredDialog_OnResumeOrNativeCancel()
        {
            TestGame.BootScenes();
            // The native dialog state is built directly on the manager, not taken from it, and
            // opened over the new-game dialog; a blocking dialog controller then sits under the
            // dialog container.
            NativeDialogState native = new NativeDialogState(DialogManager);
            Assert.True(DialogManager.OpenDialog(DialogManager.NewGameDialogState));
            Assert.True(DialogManager.OpenDialog(native));
            Assert.NotNull(MainSceneGuiController.Instance.DialogContainer.GetComponentInChildren<BlockingDialogController>());

            // Back waits for the native side; the resume closes back to the covered dialog.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Same(native, DialogManager.CurrentState);
            // The pause and resume are broadcast as OnApplicationPause, and the pause also saves
            // PlayerPrefs. After a frame, the covered dialog is current again and still has its
            // controller.
            EngineHost.SetApplicationPause(true);
            EngineHost.SetApplicationPause(false);
            EngineHost.RunFrame();
            Assert.Same(DialogManager.NewGameDialogState, DialogManager.CurrentState);
            Assert.NotNull(DialogManager.NewGameDialogState.NewGameDialogController);

            Assert.True(DialogManager.OpenDialog(native));
            // OnCancel is passed null and, after a frame, closes back to the same covered dialog.
            native.OnCancel(null);
            EngineHost.RunFrame();
            Assert.Same(DialogManager.NewGameDialogState, DialogManager.CurrentState);
        }
    }
}
