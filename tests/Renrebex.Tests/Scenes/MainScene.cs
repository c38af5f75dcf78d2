/*
 * Builds the main scene as it holds Main (BuildMain) and its GUI: the MainSceneGuiController with its UI, dialog
 * and debug containers, the debug button and the debug overlay prefab (DebugController with its
 * panel, log-level dropdown, show-debug toggle and text). The real start loads the main scene
 * before Main's managers need the GUI, so a test builds it from TestGame.Boot's setup:
 * TestGame.Boot(MainScene.Build). Build also registers every dialog prefab (Dialogs.Register),
 * since the dialogs load under the main scene's dialog container.
 */
using Renrebex.Audio;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.UI.Controller;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Renrebex.Tests
{
    public static class MainScene
    {
        /// <summary>
        /// The debug overlay prefab the GUI creates under its debug container in development builds.
        /// </summary>
        public static DebugController DebugPrefab { get; private set; }

        public static void Build()
        {
            DebugPrefab = BuildDebugPrefab();

            GameObject gui = new GameObject("MainSceneGui");
            gui.SetActive(false);
            MainSceneGuiController controller = gui.AddComponent<MainSceneGuiController>();
            controller.UiContainer = Child(gui, "UiContainer");
            controller.DialogContainer = Child(gui, "DialogContainer");
            controller.DebugContainer = Child(gui, "DebugContainer");
            controller.ButtonDebug2 = Child(gui, "ButtonDebug2");
            TestGame.Set(controller, "DebugControllerPrefab", DebugPrefab);
            gui.SetActive(true);

            Dialogs.Register();
        }

        /// <summary>
        /// Creates Main as the main scene holds it, with its sound controller and blank map music.
        /// </summary>
        public static Main BuildMain()
        {
            GameObject mainObject = new GameObject("Main");
            mainObject.SetActive(false);
            Main main = mainObject.AddComponent<Main>();
            main.SoundController = mainObject.AddComponent<SoundController>();
            TestGame.Set(main.SoundController, "LevelTreeBackgroundMusicData", new AudioEventData { Clips = new[] { new AudioClip() } });
            mainObject.SetActive(true);
            return main;
        }

        private static DebugController BuildDebugPrefab()
        {
            GameObject prefab = new GameObject("DebugPanel");
            prefab.SetActive(false);
            DebugController debug = prefab.AddComponent<DebugController>();
            GameObject panel = Child(prefab, "PanelContent");
            TestGame.Set(debug, "Canvas", prefab.AddComponent<Canvas>());
            TestGame.Set(debug, "PanelContent", panel);
            debug.LogLevelDropdown = Child(panel, "LogLevelDropdown").AddComponent<Dropdown>();
            TestGame.Set(debug, "ShowDebugInGame", Child(panel, "ShowDebugInGame").AddComponent<Toggle>());
            TestGame.Set(debug, "DebugText", Child(panel, "DebugText").AddComponent<Text>());
            // Registering makes it an asset: it takes no messages and outlives scene loads.
            EngineHost.RegisterResource("MainScene/DebugControllerPrefab", prefab);
            prefab.SetActive(true);
            return debug;
        }

        /// <summary>
        /// The debug overlay, which the main scene's GUI makes in development builds only.
        /// </summary>
        public static DebugController DebugOverlay()
        {
            DebugController debug = Object.FindObjectOfType<DebugController>();
            if (debug == null)
            {
                debug = Object.Instantiate(DebugPrefab);
                debug.Initialize();
                debug.transform.SetParent(MainSceneGuiController.Instance.DebugContainer.transform, false);
                TestGame.Set(MainSceneGuiController.Instance, "DebugController", debug);
            }
            return debug;
        }

        /// <summary>
        /// Creates a named, tagged child object under the parent (a root object without one).
        /// </summary>
        public static GameObject Child(GameObject parent, string name, string tag = "Untagged")
        {
            GameObject child = new GameObject(name) { tag = tag };
            if (parent != null)
            {
                child.transform.SetParent(parent.transform, false);
            }
            return child;
        }
    }
}
