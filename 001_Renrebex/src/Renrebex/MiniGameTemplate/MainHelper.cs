/*
 * The engine object the app's Main builds on. Awake keeps it across scene loads and adds the parts
 * every app has: the main audio player, the main touch controller and the main game logic. It turns
 * the engine's events into the app's: OnAppStart before the first frame, OnAppPause and OnAppResume
 * from the application pause (OnAppPause with quitting set when the app quits), and OnBackPress
 * from the Escape key, which is Android's back button. QuitApp quits through the engine.
 */
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.Input.Touch;
using UnityEngine;

namespace Renrebex.MiniGameTemplate
{
    public abstract class MainHelper : MonoBehaviour
    {
        public MgtGameStateManager GameStateManager { get; protected set; }
        public MgtMainAudioPlayer MainAudioPlayer { get; protected set; }
        public MainTouchController MainTouchController { get; protected set; }
        public MainGameLogic MainGameLogic { get; protected set; }

        /// <summary>
        /// Main assigns GameStateManager after this.
        /// </summary>
        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);

            MainAudioPlayer = GetOrAddComponent<MgtMainAudioPlayer>();
            MainTouchController = GetOrAddComponent<MgtMainTouchController>();
            MainGameLogic = new MainGameLogic();
        }

        private void Start()
        {
            OnAppStart();
        }

        protected virtual void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackPress();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                OnAppPause(false);
            }
            else
            {
                OnAppResume();
            }
        }

        private void OnApplicationQuit()
        {
            OnAppPause(true);
        }

        public void QuitApp()
        {
            Application.Quit();
        }

        protected virtual void OnAppStart()
        {
        }

        protected virtual void OnAppResume()
        {
        }

        protected virtual void OnAppPause(bool quitting)
        {
        }

        protected virtual void OnBackPress()
        {
        }

        private T GetOrAddComponent<T>() where T : Component
        {
            T component = GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
