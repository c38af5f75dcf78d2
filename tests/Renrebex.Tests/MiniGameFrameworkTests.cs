/*
 * The rules of the mini-game framework: pools spawn, reuse and despawn their items (soft, delayed
 * and on reset), pause reaches every spawned item, and the mini-game state machine turns each
 * action into its result.
 */
using System.Collections.Generic;
using System.Reflection;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.ItemsPool;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.Input.Touch;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class MiniGameFrameworkTests
    {
        /// <summary>
        /// A mini-game in place of the disc-slide game, recording what the framework asks of it.
        /// </summary>
        private class ProbeMiniGameController : MgtMiniGameController
        {
            public readonly List<string> Calls = new List<string>();

            public void GameOver()
            {
                TriggerGameOver(0.5f);
            }

            protected override void OnGameTutorialStart()
            {
                Calls.Add("start");
            }

            protected override void OnGamePause()
            {
                Calls.Add("pause");
            }

            protected override void OnGameResume()
            {
                Calls.Add("resume");
            }

            protected override void OnGameOver()
            {
                Calls.Add("over");
            }

            protected override bool OnGameTouchEvent(TouchWrapper touch)
            {
                return false;
            }
        }

        [Fact]
        public void MiniGameActionsReachTheirResults()
        {
            Main main = TestGame.Boot();
            CreateDialogs();
            MiniGameStateManager miniGame = main.MiniGameStateManager;
            MgtDialogStateManager dialogs = main.DialogStateManager;
            ProbeMiniGameController game = null;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onSceneLoaded = (scene, mode) =>
            {
                if (scene.name == "DiscSlide")
                {
                    game = CreateMiniGame();
                }
            };
            SceneManager.sceneLoaded += onSceneLoaded;
            try
            {
                Assert.True(main.GameStateManager.FireAction(GameAction.StartLevel));
                EngineHost.RunFrames(2);
                Assert.Same(miniGame.MiniGamePlayState, miniGame.CurrentState);
                Assert.Equal(new[] { "start" }, game.Calls);

                // Back pauses the game and asks whether to leave; Continue resumes it.
                EngineHost.PressKey(KeyCode.Escape);
                EngineHost.RunFrame();
                Assert.Same(miniGame.MiniGamePauseState, miniGame.CurrentState);
                Assert.Same(dialogs.ExitConfirmationDialogState, dialogs.CurrentState);
                Assert.True(dialogs.FireAction(DialogAction.Cancel));
                Assert.Same(miniGame.MiniGamePlayState, miniGame.CurrentState);
                Assert.Equal(new[] { "start", "pause", "resume" }, game.Calls);
                EngineHost.RunFrame();

                // The close button asks the same, and ResumeGame while playing changes nothing.
                Assert.True(miniGame.FireAction(MiniGameAction.Close));
                Assert.Same(dialogs.ExitConfirmationDialogState, dialogs.CurrentState);
                Assert.True(dialogs.FireAction(DialogAction.Cancel));
                EngineHost.RunFrame();
                Assert.True(miniGame.FireAction(MiniGameAction.ResumeGame, miniGame.MiniGamePlayState));
                Assert.Equal(new[] { "start", "pause", "resume", "pause", "resume" }, game.Calls);
                EngineHost.RunFrame();

                // Game over follows after the delay with the game-over dialog, whose Restart
                // starts the level again.
                game.GameOver();
                EngineHost.RunFor(0.6f);
                Assert.Same(miniGame.MiniGameGameOverState, miniGame.CurrentState);
                Assert.Same(dialogs.GameOverDialogState, dialogs.CurrentState);
                Assert.True(dialogs.FireAction(DialogAction.Restart));
                Assert.Same(miniGame.MiniGamePlayState, miniGame.CurrentState);
                Assert.Null(dialogs.CurrentState);
                Assert.Equal(new[] { "over", "start" }, game.Calls.GetRange(5, 2));
                EngineHost.RunFrame();

                // Close with the game-over state as data opens its dialog again; plain Close
                // leaves the mini-game for the menu, the tutorial not being done.
                game.GameOver();
                EngineHost.RunFor(0.6f);
                dialogs.CloseCurrentDialogIfPresent();
                Assert.True(miniGame.FireAction(MiniGameAction.Close, miniGame.MiniGameGameOverState));
                Assert.Same(dialogs.GameOverDialogState, dialogs.CurrentState);
                EngineHost.RunFrame();
                Assert.True(dialogs.FireAction(DialogAction.Close));
                EngineHost.RunFrames(2);
                Assert.Same(main.GameStateManager.MenuState, main.GameStateManager.CurrentState);
                Assert.Null(miniGame.CurrentState);
                Assert.Null(dialogs.CurrentState);
                Assert.Equal(new[] { "over" }, game.Calls.GetRange(7, game.Calls.Count - 7));
            }
            finally
            {
                SceneManager.sceneLoaded -= onSceneLoaded;
            }
        }

        [Fact]
        public void PoolSpawnsReusesAndDespawnsItems()
        {
            EngineHost.Reset();
            MariachiCostumePool pool = new GameObject("MariachiCostumePool").AddComponent<MariachiCostumePool>();
            pool.Prefab = new GameObject("MariachiCostume").AddComponent<MariachiCostumeController>();
            pool.Initialize();

            MiniGamePoolObject first = pool.SpawnItem();
            MiniGamePoolObject second = pool.SpawnItem(null);
            Assert.Equal(2, pool.NrSpawnedItems);
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(second, pool.GetController(second.gameObject));

            pool.DespawnItem(first);
            Assert.Equal(new[] { second }, pool.SpawnedItems);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.SpawnItem());

            // A soft despawn leaves the item active for its exit until the delayed despawn.
            pool.DespawnItem(second, true);
            pool.DespawnItem(second, 0.5f);
            Assert.Equal(new[] { first }, pool.SpawnedItems);
            EngineHost.RunFor(0.25f);
            Assert.True(second.gameObject.activeSelf);
            EngineHost.RunFor(0.5f);
            Assert.False(second.gameObject.activeSelf);

            // The pool grows past its size, and a reset despawns everything.
            for (int i = 0; i < 25; i++)
            {
                pool.SpawnItem();
            }
            Assert.Equal(26, pool.NrSpawnedItems);
            pool.OnReset();
            Assert.Equal(0, pool.NrSpawnedItems);
            Assert.False(first.gameObject.activeSelf);
        }

        [Fact]
        public void PauseReachesSpawnedItems()
        {
            EngineHost.Reset();
            PickupsSplitterPool pool = new GameObject("PickupsSplitterPool").AddComponent<PickupsSplitterPool>();
            pool.Prefab = CreateSplitterPrefab();
            pool.Initialize();

            FloatEffect spawned = pool.SpawnPickup(Vector3.zero).GetComponentInChildren<FloatEffect>();
            PickupController despawned = pool.SpawnPickup(Vector3.one);
            FloatEffect despawnedEffect = despawned.GetComponentInChildren<FloatEffect>();
            pool.DespawnItem(despawned);

            pool.SetPaused(true);
            Assert.False(spawned.enabled);
            Assert.True(despawnedEffect.enabled);

            pool.SetPaused(false);
            Assert.True(spawned.enabled);
        }

        /// <summary>
        /// The splitter pickup as its prefab holds it: renderer, collider and floating graphics.
        /// </summary>
        private static PickupSplitterController CreateSplitterPrefab()
        {
            GameObject prefab = new GameObject("PickupSplitter");
            prefab.SetActive(false);
            PickupSplitterController splitter = prefab.AddComponent<PickupSplitterController>();
            splitter.ObjectCollider = prefab.AddComponent<CircleCollider2D>();
            GameObject graphics = new GameObject("Graphics");
            graphics.transform.SetParent(prefab.transform);
            SetField(typeof(PickupController), splitter, "Renderer", graphics.AddComponent<MeshRenderer>());
            SetField(typeof(PickupSplitterController), splitter, "FloatEffect", graphics.AddComponent<FloatEffect>());
            return splitter;
        }

        /// <summary>
        /// The mini-game's controller and score display, as the mini-game scene holds them.
        /// </summary>
        private static ProbeMiniGameController CreateMiniGame()
        {
            GameObject scene = new GameObject("MiniGameController");
            scene.SetActive(false);
            ProbeMiniGameController controller = scene.AddComponent<ProbeMiniGameController>();
            controller.Gui = scene.AddComponent<UIController>();
            scene.SetActive(true);
            return controller;
        }

        /// <summary>
        /// The main scene's dialog container and the exit-confirmation and game-over dialogs, as
        /// their prefabs hold them. A dialog prefab is registered inactive and activated once set up.
        /// </summary>
        private static void CreateDialogs()
        {
            GameObject gui = new GameObject("MainSceneGui");
            gui.SetActive(false);
            MainSceneGuiController guiController = gui.AddComponent<MainSceneGuiController>();
            guiController.DialogContainer = new GameObject("DialogContainer");
            guiController.ButtonDebug2 = new GameObject("ButtonDebug2");
            gui.SetActive(true);

            RegisterDialog<ExitConfirmationDialogController>("ExitConfirmationDialog", "ContinueButton", "QuitButton",
                "CloseButton", "NoConfirmButton", "YesConfirmButton", "CloseConfirmButton").gameObject.SetActive(true);
            // Its energy and level views read the disc-slide game, which this test leaves out.
            GameOverDialogController gameOver =
                RegisterDialog<GameOverDialogController>("GameOverDialog", "RestartButton", "ExitButton");
            SetField(typeof(GameOverDialogController), gameOver, "RestarButtonAnimator", gameOver.gameObject.AddComponent<Animator>());
            gameOver.Content = gameOver.gameObject.AddComponent<RectTransform>();
            gameOver.gameObject.SetActive(true);
        }

        private static TController RegisterDialog<TController>(string dialogName, params string[] buttons)
            where TController : DialogController
        {
            GameObject prefab = new GameObject(dialogName);
            prefab.SetActive(false);
            TController controller = prefab.AddComponent<TController>();
            foreach (string button in buttons)
            {
                GameObject buttonObject = new GameObject(button);
                buttonObject.transform.SetParent(prefab.transform);
                SetField(typeof(TController), controller, button, buttonObject.AddComponent<DialogActionButton>());
            }
            EngineHost.RegisterResource("UI/Dialogs/" + dialogName, prefab);
            return controller;
        }

        private static void SetField(System.Type type, object target, string name, object value)
        {
            type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
