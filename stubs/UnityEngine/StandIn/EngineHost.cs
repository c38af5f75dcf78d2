/*
 * Engine stand-in: the host's entry. Stand-in only, not Unity API: whoever plays the engine's part
 * (the start program or a test) runs frames with it, sets the platform, screen, scenes, input and
 * application pause, registers resources and Android classes, presses UI objects, reads the log,
 * the opened links and the quit request, and resets everything between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class EngineHost
    {
        private const float DefaultFrameTime = 1f / 60f;

        public static float FrameTime { get; set; } = DefaultFrameTime;

        public static RuntimePlatform Platform
        {
            get { return Application.Platform; }
            set { Application.Platform = value; }
        }

        public static string PersistentDataPath
        {
            get { return Application.DataPath; }
            set { Application.DataPath = value; }
        }

        public static IReadOnlyList<string> Log
        {
            get { return Application.LogLines; }
        }

        public static IReadOnlyList<string> OpenedUrls
        {
            get { return Application.OpenedUrls; }
        }

        public static bool QuitRequested
        {
            get { return Application.QuitRequested; }
        }

        public static void Reset()
        {
            Engine.Reset();
            Resources.Reset();
            AndroidJavaClass.Classes.Clear();
            SceneManager.Reset();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.fixedDeltaTime = 0.02f;
            FrameTime = DefaultFrameTime;
            Input.EndFrame();
            Input.MouseHeld = false;
            Input.MousePosition = Vector3.zero;
            Application.Reset();
            PlayerPrefs.Reset();
            SetScreenSize(1080, 1920);
        }

        #region Frames

        public static void RunFrame()
        {
            Engine.RunFrame(FrameTime);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        public static void RunFor(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 0.001f));
        }

        #endregion

        #region Setup

        public static void SetBuildScenes(params string[] sceneNames)
        {
            SceneManager.BuildScenes.Clear();
            SceneManager.BuildScenes.AddRange(sceneNames);
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject prefab && prefab.IsLive)
            {
                Engine.RemoveHierarchy(prefab);
            }
            Resources.Registered[path] = asset;
        }

        public static void RegisterJavaClass(string className, object javaClass)
        {
            AndroidJavaClass.Classes[className] = javaClass;
        }

        #endregion

        #region Input and application events

        public static void PressKey(KeyCode key)
        {
            Input.KeysDown.Add(key);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.Touches = touches;
        }

        public static void SetMouse(Vector3 position, bool button0Down)
        {
            Input.MousePosition = position;
            Input.MouseDown |= button0Down && !Input.MouseHeld;
            Input.MouseUp |= !button0Down && Input.MouseHeld;
            Input.MouseHeld = button0Down;
        }

        public static void SetApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
            if (paused)
            {
                PlayerPrefs.Save();
            }
        }

        public static void PointerDown(GameObject go)
        {
            Send<IPointerDownHandler>(go, (handler, data) => handler.OnPointerDown(data));
        }

        public static void PointerUp(GameObject go)
        {
            Send<IPointerUpHandler>(go, (handler, data) => handler.OnPointerUp(data));
        }

        public static void PointerClick(GameObject go)
        {
            Send<IPointerClickHandler>(go, (handler, data) => handler.OnPointerClick(data));
        }

        public static void PointerExit(GameObject go)
        {
            Send<IPointerExitHandler>(go, (handler, data) => handler.OnPointerExit(data));
        }

        public static void Click(GameObject go)
        {
            PointerDown(go);
            PointerUp(go);
            PointerClick(go);
        }

        // Calls the handlers on the object's active components, as the event system does.
        private static void Send<THandler>(GameObject go, Action<THandler, PointerEventData> call)
        {
            // Unlike Unity's event system, which puts the pointer's screen position in pixels into
            // the event data, this puts the object's world position into it.
            PointerEventData data = new PointerEventData { position = go.transform.position };
            // Only the given object's own components get the call, whereas Unity's input module
            // sends pointer events up the parent chain to the first object that handles them.
            foreach (THandler handler in go.Components.Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).OfType<THandler>().ToList())
            {
                try
                {
                    call(handler, data);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        #endregion
    }
}
