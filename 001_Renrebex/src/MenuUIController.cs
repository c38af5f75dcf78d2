/*
 * Drives the start menu screen. Awake hands this controller to the menu game state, starts the
 * menu music unless music is muted, and hooks ad and purchase events that can show the news and
 * remove-ads buttons later. Start picks between the energy-full label and the refill timer. The Go
 * button fires the tutorial or mini-game action and releases the menu music, while the settings
 * flow pauses the music and restores it when the settings menu reports it closed.
 */
using Ad;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.Audio;
using Renrebex.Logic;
using Renrebex.MiniGame.DiscSlide;
using JALNERIA = Renrebex.Sdk;
using System;

public class MenuUIController : UIBehaviour
{
    private const float AspectRatioIPhoneX = 2.1f;
    private const float Fringe = 0.96f;

    [SerializeField]
    private RectTransform TopPanel;

    [SerializeField]
    private EnergyUiController EnergyUiController;

    [SerializeField]
    private EnergyTimeController EnergyTimer;

    [SerializeField]
    private Text EnergyFull;

    [SerializeField]
    private Camera UiCamera;

    [SerializeField]
    private Animator GoButtonAnimator;

    [SerializeField]
    private AudioEventData MenuBackgroundMusicData;

    [SerializeField]
    private Button GridButton;

    [SerializeField]
    private Button RemoveAdsButton;

    [SerializeField]
    private RawImage GridButtonImage;

    public TextAsset imageAsset;

    private const string Tag = "MenuUIController";

    private DateTime CellFillStartTime;
    private AudioEvent MenuBackgroundMusic;    

    /// <summary>
    /// Players who haven't finished the tutorial are sent to it instead of the mini-game.
    /// </summary>
    public void OnButtonGo()
    {
        bool isTutorialDone = Main.Instance.UserState.TutorialDone;
        GameAction nextGameAction = isTutorialDone ? GameAction.StartMiniGame : GameAction.StartTutorial;

        Main.Instance.GameStateManager.FireAction(nextGameAction);

        StopBackgroundMusic();
    }

    public void OnButtonPreferences()
    {
        Main.Instance.GameStateManager.FireAction(GameAction.OpenPreferences);

        StopBackgroundMusic();
    }

    public void RemoveADS()
    {
        Main.Instance.DialogStateManager.OpenDialog(
            Main.Instance.DialogStateManager.IAPDialogState,
            this);
    }

    public void ShowSettings()
    {
        Main.Instance.O7VesselInterface.Application.ShowSettings();
        // The close handler is added after the settings call and removes itself when it runs, so
        // each opening gets exactly one restore.
        Main.Instance.O7VesselInterface.Application.OnSettingsMenuClosed += MenuClosed;

        Main.Instance.MainAudioPlayer.PauseBackgroudMusic();
        if (MenuBackgroundMusic != null)
        {
            MenuBackgroundMusic.Stop();
        }
    }

    private void MenuClosed()
    {
        Main.Instance.O7VesselInterface.Application.OnSettingsMenuClosed -= MenuClosed;

        // Unity's bool test on the audio player is false once it has been destroyed, and then the
        // restore is skipped.
        if (Main.Instance.MainAudioPlayer)
        {
            Main.Instance.MainAudioPlayer.ApplySfx();

            Main.Instance.MainAudioPlayer.UnpauseBackgroudMusic();
            // The menu music may already have been released by StopBackgroundMusic; when it still
            // exists it resumes only if music isn't muted.
            if (MenuBackgroundMusic != null)
            {
                if (Main.Instance.MainAudioPlayer.MuteMusic)
                {
                    MenuBackgroundMusic.Stop();
                }
                else
                {
                    MenuBackgroundMusic.Play();
                }
            }
        }
    }

    public void SetUiVisible(bool visible)
    {
        UiCamera.enabled = visible;
    }

    public void OnGridButton()
    {
        Main.Instance.AdManager.ShowNews();
    }

    /// <summary>
    /// The button appears only when the caller asks for it and purchases are ready, so show true
    /// with PurchaseReady false keeps it hidden.
    /// </summary>
    public void EnableRemoveAdsButton(bool show)
    {
        RemoveAdsButton.gameObject.SetActive(show && Main.Instance.IAPManager.PurchaseReady);
    }
    
    protected override void Awake()
    {
        base.Awake();

        // Registers with the menu game state so that state can reach this controller.
        Main.Instance.GameStateManager.MenuState.MenuUIController = this;

        GoButtonAnimator.SetBool("Play", true);

        MenuBackgroundMusic = Manager<AudioEventManager>.Instance.CreateAudioEvent(MenuBackgroundMusicData.GetAudioEventData());

        if (MenuBackgroundMusic != null
            && !Main.Instance.MainAudioPlayer.MuteMusic)
        {
            MenuBackgroundMusic.Play();
        }

        TryShowManualNewsButton(Main.Instance.AdManager.ManualNewsImage);
        Main.Instance.AdManager.ManualNewsReady  += OnManualNewsReady;

        // The button starts hidden if ads are off or purchases aren't ready; only the not-ready
        // case subscribes to Initialized, so with ads off it stays hidden.
        if (!Main.Instance.AdManager.AdsEnabled || !Main.Instance.IAPManager.PurchaseReady)
        {
            RemoveAdsButton.gameObject.SetActive(false);

            if (!Main.Instance.IAPManager.PurchaseReady)
            {
                Main.Instance.IAPManager.Initialized  += OnInitialized;
            }
        }

        SetRemoveAdsButtonHeight(); 

        EnergyUiController.Initialize();
    }

    protected override void Start()
    {
        base.Start();

        // The energy-full label and the refill timer are kept mutually exclusive, and the timer is
        // refreshed only when it is shown.
        bool isEnergyFull = Main.Instance.EnergyController.IsEnergyFull();
        EnergyFull.gameObject.SetActive(isEnergyFull);
        EnergyTimer.gameObject.SetActive(!isEnergyFull);

        if (!isEnergyFull)
        {
            EnergyTimer.UpdateTime();
        }      
    }

    protected override void OnDestroy()
    {        
        // Removes the news handler so the ad manager stops calling into a destroyed menu.
        Main.Instance.AdManager.ManualNewsReady -= OnManualNewsReady;
        
        base.OnDestroy();
    }

    private void OnInitialized(object sender, EventArgs e)
    {
        Main.Instance.IAPManager.Initialized -= OnInitialized;

        // The handler unsubscribes first so it runs once; the check on this skips the work if the
        // controller was destroyed first, since OnDestroy doesn't remove this handler.
        if (this && RemoveAdsButton && Main.Instance.AdManager.AdsEnabled) RemoveAdsButton.gameObject.SetActive(true);
    }

    private void SetRemoveAdsButtonHeight()
    {
        RectTransform RemoveAdsLayout = RemoveAdsButton.GetComponent<RectTransform>();
        float referenceWidth = GetComponent<CanvasScaler>().referenceResolution.x;
        float referenceHeight = GetComponent<CanvasScaler>().referenceResolution.y;

        int currentWidth = Screen.width;
        int currentHeight = Screen.height;

        float matchFactor = 1f;

        // Based on CanvasScaler Logic
        float scaleFactor = (float)currentHeight / (float)currentWidth;

        // Converts pixels to reference units by the constraining side: reference 1080x1920 on a
        // 1080x2340 screen compares 0.5625 > 0.4615 and gives 1080/1080 = 1, while on 720x1280 the
        // aspects are equal and the else branch gives 1920/1280 = 1.5.
        if (referenceWidth / referenceHeight > (float)currentWidth / (float)currentHeight)
        {
            matchFactor = referenceWidth / currentWidth; 
        }
        else
        {
            matchFactor = referenceHeight / currentHeight;
        }

        // Offsets the button by the banner's height in canvas units, so a 100 px banner with
        // factor 1.5 puts it at y = 150.
        RemoveAdsLayout.anchoredPosition = new Vector2(RemoveAdsLayout.anchoredPosition.x,
            Main.Instance.AdManager.BannerHeightInPx * matchFactor);
    }

    private void OnManualNewsReady(object sender, ManualNewsEventArgs e)
    {
        TryShowManualNewsButton(e.Image);
    }

    /// <summary>
    /// The news button is shown only when both an image and the RawImage target exist, and any
    /// other case hides it; nothing happens if the button itself is missing.
    /// </summary>
    private void TryShowManualNewsButton(Texture2D image)
    {
        if (GridButton)
        {
            if (image)
            {
                if (GridButtonImage)
                {
                    GridButton.gameObject.SetActive(true);
                    GridButtonImage.texture = image;
                }
                else
                {
                    GridButton.gameObject.SetActive(false);
                }
            }
            else
            {
                GridButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Marks the event AutoDelete before stopping it and drops the reference, so later calls and
    /// MenuClosed skip it.
    /// </summary>
    private void StopBackgroundMusic()
    {
        if (MenuBackgroundMusic != null)
        {
            MenuBackgroundMusic.EventAttributes |= EAudioEventAttributes.AutoDelete;
            MenuBackgroundMusic.Stop();
            MenuBackgroundMusic = null;
        }
    }
}
