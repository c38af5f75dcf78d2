/*
 * Engine stand-in: scene loading. Scenes are known by name from the host's build list and hold no
 * objects of their own. A load completes on a later frame; a single-mode load destroys every object
 * not kept with DontDestroyOnLoad, then raises sceneLoaded and sends OnLevelWasLoaded(buildIndex).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex
        {
            get { return SceneManager.BuildScenes.IndexOf(name); }
        }
    }

    /// <summary>
    /// Unlike Unity, this stub loads scenes only by name, not by build index, and has no
    /// sceneUnloaded or activeSceneChanged events.
    /// </summary>
    public class SceneManager
    {
        private class PendingLoad
        {
            internal string Name;
            internal LoadSceneMode Mode;
            internal AsyncOperation Operation;
            internal int FramesLeft;
        }

        internal static readonly List<string> BuildScenes = new List<string>();
        internal static string ActiveSceneName;
        private static readonly List<PendingLoad> Pending = new List<PendingLoad>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { name = ActiveSceneName };
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Request(sceneName, mode, 1);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Request(sceneName, mode, 2);
        }

        private static AsyncOperation Request(string sceneName, LoadSceneMode mode, int frames)
        {
            if (!BuildScenes.Contains(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            Pending.Add(new PendingLoad { Name = sceneName, Mode = mode, Operation = operation, FramesLeft = frames });
            return operation;
        }

        // Called at the start of each frame: the first pending load progresses and completes when due.
        internal static void Advance()
        {
            if (Pending.Count == 0)
            {
                return;
            }
            PendingLoad load = Pending[0];
            load.FramesLeft--;
            load.Operation.progress = load.FramesLeft > 0 ? 0.5f : 0.9f;
            if (load.FramesLeft > 0)
            {
                return;
            }
            Pending.RemoveAt(0);
            if (load.Mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && !o.KeepOnLoad).ToList())
                {
                    Engine.DestroyNow(root);
                }
                ActiveSceneName = load.Name;
            }
            load.Operation.progress = 1f;
            load.Operation.isDone = true;
            Scene scene = new Scene { name = load.Name };
            try
            {
                sceneLoaded?.Invoke(scene, load.Mode);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            Engine.Broadcast("OnLevelWasLoaded", scene.buildIndex);
        }

        internal static void Reset()
        {
            BuildScenes.Clear();
            Pending.Clear();
            ActiveSceneName = null;
            sceneLoaded = null;
        }
    }
}
