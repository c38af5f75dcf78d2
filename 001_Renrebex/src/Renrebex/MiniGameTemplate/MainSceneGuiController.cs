/*
 * Keeps the main scene's camera and its UI, dialog and debug containers across scene loads,
 * reached through the static Instance set in Awake. When BuildConfig.IsProdOrDevel is true it
 * shows the debug button and creates the debug overlay under DebugContainer; otherwise neither
 * appears. It also toggles that overlay and can destroy every dialog under DialogContainer.
 */
using Renrebex.MiniGameTemplate.UI.Controller;
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.MiniGameTemplate
{
    public class MainSceneGuiController : MonoBehaviour
    {
        #region Sub-components, prefabs

        [Header("Components")]
        [SerializeField]
        private Camera CameraRef;
        [SerializeField]
        public GameObject UiContainer;
        [SerializeField]
        public GameObject DialogContainer;
        [SerializeField]
        public GameObject DebugContainer;

        #endregion

        #region Unity Editor Assigned Fields
        [SerializeField]
        private DebugController DebugControllerPrefab;
        
        [SerializeField]
        public GameObject ButtonDebug2;

        #endregion

        #region Private fields

        private DebugController DebugController;

        #endregion

        #region Public properties

        public Camera Camera
        {
            get
            {
                return CameraRef;
            }
        }
        #endregion

        #region Initialization methods

        /// <summary>
        /// DontDestroyOnLoad keeps this object, and with it Instance, alive across scene loads.
        /// </summary>
        void Awake ()
        {
            DontDestroyOnLoad(this);

            Instance = this;
            Initialize();
        }
        // Use this for initialization
        void Start ()
        {
        }
	
        // Update is called once per frame
        void Update ()
        {

        }
        #endregion

        public static MainSceneGuiController Instance
        {
            get; private set;
        }

        #region Button handling methods

        /// <summary>
        /// DebugController is created only when BuildConfig.IsProdOrDevel is true, the same
        /// condition that shows ButtonDebug2.
        /// </summary>
        public void OnButtonToggleDebug()
        {
            DebugController.SetDebugActive(!DebugController.DebugActive);
        }

        public void CleanupDialogContainer()
        {
            // Children are collected first because DestroyImmediate detaches each one at once,
            // which would shift child indices during a loop over the transform.
            GameObject[] alive = new GameObject[DialogContainer.transform.childCount];
            for (int i = 0; i < DialogContainer.transform.childCount; i++)
            {
                alive[i] = DialogContainer.transform.GetChild(i).gameObject;
            }

            for (int i = 0; i < alive.Length; i++)
            {
                DestroyImmediate(alive[i]);
            }
        }

        #endregion

        #region Main Methods

        private void Initialize()
        {
            ButtonDebug2.SetActive(BuildConfig.IsProdOrDevel);

            if (BuildConfig.IsProdOrDevel)
            {
                DebugController = Instantiate(DebugControllerPrefab);
                DebugController.Initialize();
                // Passing false for worldPositionStays keeps the prefab's local layout under the
                // container.
                DebugController.transform.SetParent(DebugContainer.transform, false);
            }
        }

        #endregion

    }
}
