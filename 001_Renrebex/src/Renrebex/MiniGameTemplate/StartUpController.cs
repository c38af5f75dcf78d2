/*
 * Boot-time loader that survives scene changes. It loads MainScene and then Menu asynchronously,
 * one after the other, feeds the splash screen a progress value from both loads, and destroys
 * itself when done. Update starts the loading coroutine on its first frame only and refreshes
 * progress every frame. After both loads finish, it hides the splash, clears MgtGameStateManager's
 * start-up update block, unloads unused resources and removes its GameObject.
 */
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.Util;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renrebex.MiniGameTemplate
{
    public class StartUpController : MonoBehaviour
    {
        public TextMesh LabelSuggestion;

        private const string Tag = "StartUpController";

        private AsyncOperation AsyncMain;
        private AsyncOperation AsyncRoom;

        private bool MainLoading;
        private bool RoomLoading;
        private bool StartedMainLoad;

        private void Awake()
        {
            UnityLogHandler.RegisterMe();
            O7Log.SetMainThread();
            // Keeps this object alive while LoadSceneAsync replaces the active scene, so the
            // coroutine can continue.
            DontDestroyOnLoad(this);
        }

        private void OnApplicationPause(bool pauseStatus) //Unity callback
        {
        }

        private void UpdateProgressBar()
        {
            float mainProgress = 0.0f;
            float roomProgress = 0.0f;

            if (MainLoading)
            {
                // A load that has not started counts as 0. A flagged load with no AsyncOperation
                // counts as complete.
                mainProgress = ( AsyncMain == null ) ? 1.0f : AsyncMain.progress;
            }

            if (RoomLoading)
            {
                roomProgress = (AsyncRoom == null) ? 1.0f : AsyncRoom.progress;
            }

            // Each scene is half of the bar. For example, MainScene done (1.0) and Menu at 0.4
            // gives 0.5 + 0.2 = 0.7, shown as 70.
            float progress = mainProgress * 0.5f + roomProgress * 0.5f;
            // The int cast truncates, so 0.999 shows as 99.
            SplashScreen.SetProgress((int)(progress * 100));

        }

        private void Update()
        {
            if (!StartedMainLoad)
            {
                // Set before starting the coroutine so later frames never start a second load.
                StartedMainLoad = true;
                StartCoroutine(LoadMainAndRoom());
            }

            UpdateProgressBar();
        }

        private IEnumerator LoadMainAndRoom()
        {
            // Waits one frame before and after unloading resources, then begins loading.
            yield return null;
            ResourceManager.UnloadUnusedResources();
            yield return null;

            AsyncMain = SceneManager.LoadSceneAsync("MainScene");
            MainLoading = true;
            // Yielding the AsyncOperation resumes the coroutine only after MainScene finishes, so
            // Menu loads strictly afterwards.
            yield return AsyncMain;

            AsyncRoom = SceneManager.LoadSceneAsync("Menu");
            RoomLoading = true;
            yield return AsyncRoom;

            yield return null;

            SplashScreen.Hide();
            // Clearing this flag lets the game state manager update only after the splash is gone.
            MgtGameStateManager.BlockUpdatesOnStart = false;

            ResourceManager.UnloadUnusedResources();
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
        }
    }
}
