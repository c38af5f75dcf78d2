/*
 * Starts the game in a test the way the engine does: the engine stand-in is reset, the Android
 * device stand-in is installed, the build scenes are set, and Main is added to a GameObject of the
 * main scene. A few frames then let the game state manager enter its first state. Scenes load
 * empty, so a test builds a scene's objects with OnSceneLoad, as the scene file holds them.
 */
using System;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Renrebex.Tests
{
    public static class TestGame
    {
        public static readonly string[] BuildScenes =
            { "StartUp", "MainScene", "Menu", "Preferences", "DiscSlide", "LevelTree", "TestScene", "Privacy" };

        public static AndroidDevice.Device Device { get; private set; }

        /// <summary>
        /// Resets the engine and the device, runs the setup (scene builders, resources, saved
        /// values), then starts Main on the given platform.
        /// </summary>
        public static Main Boot(Action setup = null, RuntimePlatform platform = RuntimePlatform.Android)
        {
            EngineHost.Reset();
            EngineHost.Platform = platform;
            EngineHost.SetBuildScenes(BuildScenes);
            Device = AndroidDevice.Device.Install();
            MgtGameStateManager.BlockUpdatesOnStart = false;
            if (setup != null)
            {
                setup();
            }

            Main main = new GameObject("Main").AddComponent<Main>();
            EngineHost.RunFrames(3);
            return main;
        }

        /// <summary>
        /// Builds the scene's objects each time the named scene loads.
        /// </summary>
        public static void OnSceneLoad(string sceneName, Action build)
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == sceneName)
                {
                    build();
                }
            };
        }
    }
}
