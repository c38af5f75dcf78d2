/*
 * Starts the app on Awake in three passes: it creates every manager, cross-wires their references,
 * then initializes them. Keeping these passes separate lets every Init call rely on references set
 * by ApplyProperties. Afterwards it forwards Unity lifecycle events to the managers. Each frame
 * the state managers update before energy and ads, and LateUpdate gives the state framework its
 * after-update step. Pause, resume, back press and destroy fan out to the same managers.
 */
using System;
using System.IO;
using Renrebex.Audio;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate.Audio;
using Ad;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using IAP;
using Renrebex.MiniGameTemplate.SceneState;
using Renrebex.Sdk;
using Renrebex.Localization;
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.MiniGameTemplate
{
    public class Main : MainHelper
    {
        public const string FirstInstallKey = "discslide.firstInstall";

        public static Main Instance { get; private set; }

        public MgtDialogStateManager DialogStateManager { get; private set; }
        public SceneStateManager SceneStateManager { get; private set; }

        public CurrencyManager CurrencyManager { get; private set; }
        public PurchaseManager PurchaseManager { get; private set; }

        public MiniGameStateManager MiniGameStateManager { get; private set; }

        public AdManager AdManager { get; private set; }
        public IAPManager IAPManager { get; private set; }

        public TemplateMiniGameManager MiniGameManager { get; private set; }

        public LevelsManager LevelsManager { get; private set; }
        public LevelUpHelper LevelUpHelper { get; private set; }

        [SerializeField]
        public SoundController SoundController;
        [SerializeField]
        public AudioClips AudioClips;

        public EnergyController EnergyController { get; private set; }

        public MgtMiniGameUIHelper MiniGameUIHelper { get; private set; }
        public NativeInterface O7VesselInterface { get; private set; }

		public User.UserState UserState { get; private set; }
        public User.IUserStateManager UserStateManager { get; private set; }

		public LocalizationManager LocalizationManager { get; private set; }

        public RateAppHelper RateAppHelper { get; private set; }

        public const string SendLogsRecipient = "logs@studio.example";
        public const string SendLogsSubject = "MiniGameTemplate";

        public bool WasDialog;

        /// <summary>
        /// Instance is set first because later setup reads Main.Instance, for example
        /// LevelUpHelper.Init. On any platform other than iOS, Android and the three editors, the
        /// user-state choice throws NotSupportedException here and start-up stops.
        /// </summary>
        protected override void Awake()
        {
            Instance = this;
            UserState = new User.UserState(); // Must be run before MgtGameStateManager.MgtGameStateManager() and before UserStateManager.Create()
            RateAppHelper = new RateAppHelper(); // Must be run before MgtGameStateManager.MgtGameStateManager()
            O7VesselInterface = NativeInterface.Create();
            UserStateManager = GetImplementationUserStateManager();
            
            base.Awake();

            InstantiateObjects();
            ApplyProperties();
            InitObjects();
        }

        /// <summary>
        /// Only constructs objects; references between them are assigned afterwards in
        /// ApplyProperties.
        /// </summary>
        private void InstantiateObjects()
        {
            // Don't destroy on load because otherwise, notification will impose destruction before app finished (when in background)
            DontDestroyOnLoad(O7VesselInterface);
            LocalizationManager = new LocalizationManager();
            
            IAPManager = new IAPManager();
            DialogStateManager = new MgtDialogStateManager();
            // GameStateManager is inherited and is created here as the template's
            // MgtGameStateManager.
            GameStateManager = new Renrebex.MiniGameTemplate.GameState.MgtGameStateManager();
            SceneStateManager = new SceneStateManager();

            CurrencyManager = new CurrencyManager();
            PurchaseManager = new PurchaseManager();

            AdManager = new AdManager();

            MiniGameManager = new TemplateMiniGameManager();
            MiniGameStateManager = new MiniGameStateManager();

            LevelsManager = new LevelsManager();
            LevelUpHelper = new LevelUpHelper();
            MiniGameUIHelper = new MgtMiniGameUIHelper();
            EnergyController = new EnergyController();
        }

        /// <summary>
        /// Must run after InstantiateObjects and before InitObjects: it only links the new managers
        /// to each other, and their Init methods use these links.
        /// </summary>
        public void ApplyProperties()
        {
            PurchaseManager.DialogStateManager = DialogStateManager;

            GameStateManager.DialogStateManager = DialogStateManager;
            GameStateManager.AdManager = AdManager;
            
            DialogStateManager.GameStateManager = GameStateManager;

            // MgtMainAudioPlayer.Init subscribes to this manager's state events, so the assignment
            // has to happen before MainAudioPlayer.Init in InitObjects.
            MainAudioPlayer.MtaGameStateManager = GameStateManager;

            MiniGameStateManager.DialogStateManager = DialogStateManager;

            // Static, so every mini-game state shares this one helper.
            AbstractMiniGameState.MiniGameUIHelper = MiniGameUIHelper;
            MiniGameStateManager.MiniGameManager = MiniGameManager;

            MiniGameStateManager.DialogStateManager = DialogStateManager;

            MiniGameStateManager.MiniGameGameOverState.AdManager = AdManager;
        }
        
        /// <summary>
        /// LevelsManager.Init builds the LevelsController that LevelUpHelper.Init reads, so it must
        /// come first.
        /// </summary>
        public void InitObjects()
        {
            PreferencesUIController.Init();
            MainAudioPlayer.Init();

            AdManager.Setup();

            LevelsManager.Init();
            LevelUpHelper.Init();

            MainGameLogic.Init();

            GameStateManager.Init();
            DialogStateManager.Init();
            SceneStateManager.Init();

            CurrencyManager.Init();

            MiniGameManager.Init();

            EnergyController.OnInitialize();
        }

        /// <summary>
        /// App start reuses only the main logic's resume path; the other managers are not notified.
        /// </summary>
        protected override void OnAppStart()
        {
            MainGameLogic.OnAppResume();
        }

        protected override void OnAppResume()
        {
            MainGameLogic.OnAppResume();
            GameStateManager.OnAppResume();
            SceneStateManager.OnAppResume();
            DialogStateManager.OnAppResume();
            MiniGameStateManager.OnAppResume();
            AdManager.OnAppResume();
        }

        /// <summary>
        /// Ads are paused first and the main game logic last, the opposite ends from OnAppResume.
        /// </summary>
        protected override void OnAppPause(bool quitting)
        {
            AdManager.OnAppPause();
            GameStateManager.OnAppPause();
            SceneStateManager.OnAppPause();
            DialogStateManager.OnAppPause();
            MiniGameStateManager.OnAppPause();
            MainGameLogic.OnAppPause();
        }

        /// <summary>
        /// Sends the back press to the topmost active layer: an open dialog first, then a running
        /// mini-game state, otherwise the game state.
        /// </summary>
        protected override void OnBackPress()
        {
            if (DialogStateManager.CurrentState != null)
            {
                DialogStateManager.OnBackPress();
            }
            else if (MiniGameStateManager.CurrentState != null)
            {
                MiniGameStateManager.OnBackPress();
            }
            else
            {
                GameStateManager.OnBackPress();
            }
        }

        public void ClearPrefs()
        {
            MainGameLogic.ClearPrefs();
            MgtGameStateManager.ClearPrefs();
        }

        protected override void Update()
        {
            base.Update();

            float deltaTime = Time.deltaTime;

            // Update states before updating the UI.
            GameStateManager.OnUpdate(deltaTime);
            DialogStateManager.OnUpdate();
            SceneStateManager.OnUpdate();
            MiniGameStateManager.OnUpdate();

            EnergyController.OnUpdate(deltaTime);
            AdManager.OnUpdate();
        }

        /// <summary>
        /// Runs after all Update calls of the frame, so StateManager.AfterUpdate comes after the
        /// state updates made in Update.
        /// </summary>
        protected void LateUpdate()
        {
            StateManagement.StateManager.AfterUpdate();
        }

        /// <summary>
        /// Forwards the post-render event to the game state manager only while StateManager reports
        /// a state change in progress.
        /// </summary>
        public void OnCameraPostRender(Camera camera)
        {
            if(StateManagement.StateManager.StateChanging)
                GameStateManager.OnStatePreExitPostRenderEvent();
        }
        
        /// <summary>
        /// Scenes with build index 0 and 1 are not forwarded to the game state manager.
        /// </summary>
        protected void OnLevelWasLoaded(int lvl)
        {
            if (lvl != 0 && lvl != 1)
            {
                GameStateManager.OnLevelWasLoaded(lvl);
            }
        }

        /// <summary>
        /// Disposes the purchase, ad and user-state managers when this object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            IAPManager.Dispose();
            AdManager.Dispose();
            UserStateManager.Dispose();
        }

        /// <summary>
        /// Picks the mobile user-state store on iPhone and Android, and the editor store in the
        /// Windows, macOS and Linux editors.
        /// </summary>
        private User.IUserStateManager GetImplementationUserStateManager()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    return new User.UserStateManagerMobile(UserState);
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.LinuxEditor:
                    return new User.UserStateManagerEditor(UserState);
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
