/*
 * Starts the game in a test the way the engine does: the engine stand-in is reset, the Android
 * device stand-in is installed on Android, the build scenes are set, and Main is created as the
 * main scene holds it. A few frames then let the game state manager enter its first state. Scenes load
 * empty, so a test builds a scene's objects with OnSceneLoad, as the scene file holds them, and
 * sets and reads their serialized fields with Set and Get. BootScenes registers every scene's
 * builder; Play and OpenMap then start a level or open the map for a player past the tutorial.
 */
using System;
using System.IO;
using System.Reflection;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using StateManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public static class TestGame
    {
        public static readonly string[] BuildScenes =
            { "StartUp", "MainScene", "Menu", "Preferences", "DiscSlide", "LevelTree", "TestScene", "Privacy" };

        public static AndroidDevice.Device Device { get; private set; }

        // The saved prefs of one test run, apart from any other run on the machine.
        private static readonly string PersistentDataPath =
            Path.Combine(Path.GetTempPath(), "renrebex-tests", Environment.ProcessId.ToString());

        /// <summary>
        /// Resets the engine and the device, runs the setup (scene builders, resources, saved
        /// values), then starts Main on the given platform.
        /// </summary>
        public static Main Boot(Action setup = null, RuntimePlatform platform = RuntimePlatform.Android)
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = PersistentDataPath;
            EngineHost.Platform = platform;
            EngineHost.SetBuildScenes(BuildScenes);
            Device = platform == RuntimePlatform.Android ? AndroidDevice.Device.Install() : null;
            MgtGameStateManager.BlockUpdatesOnStart = false;
            // A change an earlier test left waiting for its level must not hold up this one.
            typeof(StateManager).GetField("ChangingStateManagers", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            if (setup != null)
            {
                setup();
            }

            Main main = MainScene.BuildMain();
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

        /// <summary>
        /// Boots with the main scene built and every screen's scene registered; setup runs after.
        /// </summary>
        public static Main BootScenes(Action setup = null)
        {
            return Boot(() =>
            {
                MainScene.Build();
                MenuScene.Register();
                LevelTreeScene.Register();
                PreferencesScene.Register();
                DiscSlideScene.Register();
                if (setup != null)
                {
                    setup();
                }
            });
        }

        /// <summary>
        /// Boots with every scene for a player past the tutorial and starts the level from the menu.
        /// </summary>
        public static Main Play(int level, Action setup = null)
        {
            Main main = BootScenes(setup);
            main.UserState.TutorialDone = true;
            main.LevelsManager.LevelsController.CurrentPlayingLevel = level;
            Assert.True(main.GameStateManager.FireAction(GameAction.StartLevel));
            EngineHost.RunFrames(2);
            return main;
        }

        /// <summary>
        /// Boots with every scene for a player past the tutorial at the level, and opens the map.
        /// </summary>
        public static Main OpenMap(int level)
        {
            Main main = BootScenes(() => Device.commitUserState("{\"" + UserPrefsKeys.UserPrefsTutorialDone + "\":true,\""
                + UserPrefsKeys.UserPrefsCurrentUserLevel + "\":" + level + ",\"" + UserPrefsKeys.UserPrefsCurrentPlayingLevel + "\":" + level + "}"));
            Assert.True(main.GameStateManager.FireAction(GameAction.OpenLevelTree));
            EngineHost.RunFrames(3);
            Assert.Same(main.GameStateManager.LevelTreeState, main.GameStateManager.CurrentState);
            return main;
        }

        /// <summary>
        /// Sets a serialized field by name, as the scene or prefab file sets it.
        /// </summary>
        public static T Set<T>(T target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
            return target;
        }

        /// <summary>
        /// Reads a serialized field by name.
        /// </summary>
        public static T Get<T>(object target, string field)
        {
            return (T) Field(target, field).GetValue(target);
        }

        private static FieldInfo Field(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    return info;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
