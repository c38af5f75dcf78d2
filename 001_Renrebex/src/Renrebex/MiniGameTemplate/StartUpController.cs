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
            DontDestroyOnLoad(this);
        }

        private void OnApplicationPause(bool pauseStatus) //Unity callback
        {
        }

        private void UpdateProgressBar()
        {
            float p1 = 0.0f;
            float p2 = 0.0f;

            if (MainLoading)
            {
                p1 = ( AsyncMain == null ) ? 1.0f : AsyncMain.progress;
            }

            if (RoomLoading)
            {
                p2 = (AsyncRoom == null) ? 1.0f : AsyncRoom.progress;
            }

            float p = p1 * 0.5f + p2 * 0.5f;
            SplashScreen.SetProgress((int)(p * 100));

        }

        private void Update()
        {
            if (!StartedMainLoad)
            {
                StartedMainLoad = true;
                StartCoroutine(LoadMainAndRoom());
            }

            UpdateProgressBar();
        }

        private IEnumerator LoadMainAndRoom()
        {
            yield return null;
            ResourceManager.UnloadUnusedResources();
            yield return null;

            AsyncMain = SceneManager.LoadSceneAsync("MainScene");
            MainLoading = true;
            yield return AsyncMain;

            AsyncRoom = SceneManager.LoadSceneAsync("Menu");
            RoomLoading = true;
            yield return AsyncRoom;

            yield return null;

            SplashScreen.Hide();
            MgtGameStateManager.BlockUpdatesOnStart = false;

            ResourceManager.UnloadUnusedResources();
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
        }
    }
}
