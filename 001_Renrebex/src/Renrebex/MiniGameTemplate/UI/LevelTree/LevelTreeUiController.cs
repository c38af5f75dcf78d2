/*
 * Drives the level tree screen. It builds the scrolling chunk cells, centers on the current level
 * and, after a completed level, plays a level-up sequence before firing StartLevel. SetData sets
 * CurrentLevel and MoveTomToNextLevel, and Start reads both when it builds the view, so SetData
 * needs to run before Start. CenterOn then calls AnimateLevelUp, which chains timed steps through
 * Invoke: the lock break, the jump to the next button, the landing and, half a second later,
 * StartLevel with the incremented level. Awake registers the controller with LevelTreeState and
 * subscribes to energy, news and purchase events, and OnDestroy undoes the registration and the
 * energy and news subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Renrebex.UI;
using Renrebex.Util;
using Renrebex.Sdk;
using Ad;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Scrolling.Cells;
using Renrebex.MiniGameTemplate.UI.Scene;

namespace Renrebex.MiniGameTemplate.UI.LevelTree
{
	public class LevelTreeUiController : UIBehaviour
	{
		private const float AspectRatioIPhoneX = 2.1f;
		private const float Fringe = 0.96f;

		public string Tag { get { return GetType().Name; } }


		/* Components */

		[HeaderAttribute("Components")]
		[SerializeField]
		private InfiniteScrollViewController ScrollViewController;
		[SerializeField]
		private LevelTreeTomAnimationController TomAnimationController;
		[SerializeField]
		private CloudsController CloudsController;
		[SerializeField]
		private CanvasGroup ScrollCanvasGroup;
		[SerializeField]
		private GameObject BlockTouchButton;
		[SerializeField]
		private RectTransform BottomPanel;
		[SerializeField]
		private RectTransform TopPanel;
		[SerializeField]
		private AudioClip TomAnimationAudioClip;
		[SerializeField]
		private AudioClip CloudAnimationAudioClip;
		[SerializeField]
		private VerticalLayoutGroup ContentVerticalLayoutGroup;
		/// <summary>
		/// Passed unchanged, together with UnlockedNumberSprites, to every chunk cell built in
		/// SetScrollViewData.
		/// </summary>
		[SerializeField]
		private List<Sprite> LockedNumberSprites;
		[SerializeField]
		private List<Sprite> UnlockedNumberSprites;

		[SerializeField]
		private EnergyUiController EnergyUiController;
		[SerializeField]
		private EnergyTimeController EnergyTimer;
		[SerializeField]
		private Text EnergyFull;
		[SerializeField]
		private JellyVfxController JellyVfxController;
		[SerializeField]
		private ParticleSystem LockBrakeParticleSystem;

		[SerializeField]
		private Button GridButton;
		[SerializeField]
		private Button RemoveAdsButton;
		[SerializeField]
		private RawImage GridButtonImage;
		[SerializeField]
		private GameObject CanvasScale;

		[SerializeField]
		private MeshRenderer JellyMaterial;
		/// <summary>
		/// Cached when the level-up starts, because the jump that uses it runs only after
		/// LevelUpAnimationDelay.
		/// </summary>
		private Vector3 NextButtonPosition;
		/// <summary>
		/// Whether the bottom panel was active in the scene at Awake. SetData shows the panel only
		/// when this is true and no level-up animation is about to play.
		/// </summary>
		private bool ShowBottomPanel;



		/* Parameters */

		[HeaderAttribute("Parameters")]
		[TooltipAttribute("After level completed, transition animation play and StartLevel is called after a delay.")]
		[SerializeField]
		private float StartLevelDelay = 1.0f;
		/// <summary>
		/// Highest reachable level. With ten levels per chunk it also caps the chunk count at
		/// MaxLevel / 10 + 1.
		/// </summary>
		[SerializeField]
		private int MaxLevel = 990;

		[SerializeField]
		private float LevelUpAnimationDelay = 2.0f;
		[SerializeField]
		private float LockBrakeParticleSystemDelay = 2.0f;
		[SerializeField]
		private float NextLevelHighlightDelay = 2.0f;



		/* Properties */

		private int CurrentLevel
		{
			get;
			set;
		}

		/// <summary>
		/// Set by SetData and cleared at the start of AnimateLevelUp, so the level-up sequence runs
		/// at most once per SetData.
		/// </summary>
		private bool MoveTomToNextLevel
		{
			get;
			set;
		}

		private bool AddNewChunksOnLevelUp
		{
			get;
			set;
		}

		private CloudsController AnimatedCloudController
		{
			get;
			set;
		}

		private LevelButton CurrentLevelButton
		{
			get;
			set;
		}

		private LevelButton NextLevelButton
		{
			get;
			set;
		}

		private LevelUpData LevelUpData
		{
			get;
			set;
		}

		[HeaderAttribute("Jelly")]
		[SerializeField]
		private PogType JellyType = PogType.ORANGE;
		public const float TomYOffset = 55.5f;


		/* Public */

		public void SetData(LevelUpData levelUpData)
		{
			// Example with MaxLevel 990: level 20, not a preview, gives MoveTomToNextLevel true,
			// AddNewChunksOnLevelUp true (20 % 10 == 0) and CurrentLevel 19. The tree therefore
			// starts on the finished level and animates to 20. A preview of level 5 gives
			// CurrentLevel 5 with no animation, and level 991 gives 990.
			MoveTomToNextLevel = !levelUpData.IsPreview && levelUpData.Level <= MaxLevel;
			AddNewChunksOnLevelUp = MoveTomToNextLevel && levelUpData.Level % 10 == 0;
			CurrentLevel = Mathf.Min(levelUpData.Level - (MoveTomToNextLevel ? 1 : 0), MaxLevel);

			// While animating, the scroll view reaches the bottom edge. Otherwise its bottom inset
			// equals the bottom panel height, so the panel doesn't cover cells.
			ScrollViewController.GetScrollViewRectTransform().offsetMin = MoveTomToNextLevel ? Vector2.zero : new Vector2(0, BottomPanel.rect.height);
			BottomPanel.gameObject.SetActive(!MoveTomToNextLevel && ShowBottomPanel);
			this.LevelUpData = levelUpData;
		}

		public void RefreshScrollView()
		{
			if (MoveTomToNextLevel) return;
		}

		/// <summary>
		/// BlockTouchButton is an overlay that is active while touch is disabled. SetActive is
		/// called only when the state actually changes.
		/// </summary>
		public void SetTouchEnabled(bool enabled)
		{
			var active = !enabled;
			if (BlockTouchButton.activeSelf != active)
			{
				BlockTouchButton.SetActive(active);
			}
		}

		public void RemoveADS()
		{
			Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager.IAPDialogState, this);
		}

		public void ShowSettings()
		{
			Main.Instance.O7VesselInterface.Application.ShowSettings();
			// Subscribed after showing settings. MenuClosed removes the handler again, so each
			// ShowSettings call gets exactly one callback.
			Main.Instance.O7VesselInterface.Application.OnSettingsMenuClosed += MenuClosed;
			Main.Instance.MainAudioPlayer.PauseBackgroudMusic();
			Main.Instance.SoundController.PlayLevelTreeBackgroundMusic(false);
		}

		private void MenuClosed()
		{
			Main.Instance.O7VesselInterface.Application.OnSettingsMenuClosed -= MenuClosed;
			Main.Instance.MainAudioPlayer.ApplySfx();
			Main.Instance.MainAudioPlayer.UnpauseBackgroudMusic();

			// Start level tree music
			Main.Instance.SoundController.PlayLevelTreeBackgroundMusic(!Main.Instance.MainAudioPlayer.MuteMusic);
		}

		public void OnGridButton()
		{
			Main.Instance.AdManager.ShowNews();
		}

		public void EnableRemoveAdsButton(bool show)
		{
			// The button is shown only when the caller asks for it and the purchase system is
			// ready.
			RemoveAdsButton.gameObject.SetActive(show && Main.Instance.IAPManager.PurchaseReady);
		}

		protected override void Start()
		{
			base.Start();

			// Either the full label or the countdown is shown, never both. The countdown is
			// refreshed only when it is visible.
			bool isEnergyFull = Main.Instance.EnergyController.IsEnergyFull();

			/* Activate energy GameObjects depending on the amount of energy. */
			EnergyFull.gameObject.SetActive(isEnergyFull);
			EnergyTimer.gameObject.SetActive(!isEnergyFull);

			/* Update the timer here if the energy is not full */
			if (!isEnergyFull)
			{
				EnergyTimer.UpdateTime();
			}

			/* Init data */
			SetScrollViewData();

			JellyVfxController.OnReset();
			InitJelly();
		}

		private void Update()
		{
			JellyVfxController.CustomUpdate();
		}

		private void SetScrollViewData()
		{
			CloudsController.Hide();
			int storedUserLevel = Main.Instance.LevelsManager.LevelsController.GetStoredUserLevel();
			// Set center on cell to the next max reached level.
			int centerOnLevel = CurrentLevel;

			// Each chunk covers ten levels, and two chunks beyond the stored level's chunk are
			// built, capped by MaxLevel. Example: stored level 25 gives 25 / 10 + 2 = 4, and the
			// loop adds cells 0 to 4, one more than chunkCount.
			int chunkCount = (storedUserLevel / 10) + 2;
			chunkCount = Mathf.Min(chunkCount, (MaxLevel / 10) + 1);

			for (int i = 0; i < chunkCount + 1; i++)
			{
				CloudsController cloud = null;
				// The last cell always gets CloudsController. When new chunks open on this
				// level-up, the cell at chunkCount - 3 also gets it and it is recorded as
				// AnimatedCloudController. With chunkCount 4 these are cells 4 and 1.
				if (AddNewChunksOnLevelUp && i + 3 == chunkCount)
				{
					AnimatedCloudController = CloudsController;
					cloud = AnimatedCloudController;
				}
				else if (i == chunkCount)
				{
					cloud = CloudsController;
				}

				/* Add cells */
				ScrollViewController.Add(new LevelTreeChunkCellData(i, TomAnimationController, centerOnLevel, Main.Instance.LevelsManager.LevelsController.GetStoredUserLevel(), MaxLevel, cloud, LockedNumberSprites, UnlockedNumberSprites));
			}

			// CenterOn reads each chunk's CellControllerRef, so it runs after RefreshView.
			ScrollViewController.RefreshView();

			CenterOn(centerOnLevel);
		}

		private LevelButton GetLevelButton(int level)
		{
			// Levels 1 to 10 map to chunk 0 and levels 11 to 20 to chunk 1. For example, level 21
			// gives (21 - 1) / 10 = 2.
			int chunk = (level - 1) / 10;
			return (ScrollViewController[chunk].CellControllerRef as LevelTreeChunkCellController).GetButtonComponent(level);
		}

		private void CenterOn(int level)
		{
			int chunk = (level - 1) / 10;
			ScrollViewController.CenterOnCell(chunk);

			RectTransform content = ScrollViewController.GetContent();

			CurrentLevelButton = GetLevelButton(level);
			// The next button can lie in the following chunk, for example when moving from level
			// 10 to level 11.
			NextLevelButton = GetLevelButton(level + 1);

			// Do not correct position of first chunk.
			if (chunk != 0)
			{
				float diff = 0.0f;
				// When the scroll rect doesn't snap from block to block, the content is shifted by
				// half of the layout's top padding. The normalized position is then clamped to
				// 0..1.
				float extraOffset = ScrollViewController.GetScrollRect().BlockToNext ? 0.0f : ContentVerticalLayoutGroup.padding.top * 0.5f;
				content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.anchoredPosition.y - diff + extraOffset);

				ScrollViewController.GetScrollRect().verticalNormalizedPosition = Mathf.Clamp01(ScrollViewController.GetScrollRect().verticalNormalizedPosition);
			}

			AnimateLevelUp(CurrentLevelButton, NextLevelButton);
		}

		private void AnimateLevelUp(LevelButton currentButton, LevelButton nextButton)
		{
			if (MoveTomToNextLevel == false)
			{
				return;
			}

			Main.Instance.SoundController.PlayLevelTreeLevelUp();

			if (AnimatedCloudController != null)
			{
				AnimatedCloudController.Hide();
			}

			// Cleared before anything is scheduled, so a second CenterOn doesn't replay the
			// sequence.
			MoveTomToNextLevel = false;

			SetTouchEnabled(false);
			Main.Instance.MainAudioPlayer.PlayOneShotSoundSFX(TomAnimationAudioClip);

			NextButtonPosition = nextButton.transform.position;
			// Invoke finds methods by name, so renaming AnimateTomLvlUpJump, NextLevelHighlight or
			// TriggerLockBrakeParticleEffect requires changing these strings. With the default
			// delays, the jump, the lock-break particles and the highlight each fire about two
			// seconds after they are scheduled.
			Invoke("AnimateTomLvlUpJump", LevelUpAnimationDelay);
			// Example: CurrentLevel 19 and stored level 20 gives 20 >= 20, so button 20 shows its
			// lock, plays the lock break and stays locked until the particle effect unlocks it.
			if (CurrentLevel + 1 >= Main.Instance.LevelsManager.LevelsController.GetStoredUserLevel())
			{
				AnimateLockBrakeAnimation();
				NextLevelButton.SetEnabledLockIcon();
				NextLevelButton.SetLockedButton(true);
			}

			Invoke("NextLevelHighlight", NextLevelHighlightDelay);
		}

		private void AnimateLockBrakeAnimation()
		{
			// Because worldPositionStays is false, the particle system keeps its local offset and
			// appears on the lock icon.
			LockBrakeParticleSystem.transform.SetParent(NextLevelButton.LockIcon.transform, false);
			NextLevelButton.AnimateLockBrake();

			Invoke("TriggerLockBrakeParticleEffect", LockBrakeParticleSystemDelay);

			Main.Instance.SoundController.PlayLevelTreeLevelLockBrake();
			// CurrentLevel is still the finished level here, because it is incremented only in
			// OnTomLand.
			LevelData level_data = Main.Instance.LevelsManager.LevelsConfig.GetLevelData(CurrentLevel);
			if (level_data != null && level_data.LevelIcon != LevelIcon.NONE)
			{
				Main.Instance.SoundController.PlayLevelTreeSpecialLevelUnlocked();
			}
		}

		private void NextLevelHighlight()
		{
			NextLevelButton.SetSelected(true);
			NextLevelButton.SetCurrentLevelSprite();
		}

		private void TriggerLockBrakeParticleEffect()
		{
			LockBrakeParticleSystem.Play();
			NextLevelButton.LockIcon.enabled = false;
			NextLevelButton.SetLockedButton(false);
		}

		private void AnimateTomLvlUpJump()
		{
			Main.Instance.SoundController.PlayLevelTreePogJump();
			TomAnimationController.OnTomLandEvent = OnTomLand;
			TomAnimationController.OnPreLandEvent = OnPreLand;
			// The controller is reparented to the atlas image's grandparent with its world
			// position kept, so it doesn't move when its parent changes.
			TomAnimationController.transform.SetParent(TomAnimationController.GetAtlasImage().transform.parent.parent, true);
			Vector3 nextPosition = NextButtonPosition;
			// The landing point is 0.25 world units above the next button's cached position.
			nextPosition.y = NextButtonPosition.y + 0.25f;
			TomAnimationController.StartAnimation(TomAnimationController.GetAtlasImage().transform.position, nextPosition);

			// Scroll input is turned off for the rest of the sequence.
			ScrollCanvasGroup.blocksRaycasts = false;
			CurrentLevelButton.SetSelected(false);
			CurrentLevelButton.SetCurrentLevel(CurrentLevel + 1);
		}

		private void OnPreLand()
		{
		}

		public void OnTomLand()
		{
			// Example: SetData(20) set CurrentLevel to 19. Landing makes it 20, which is the level
			// StartLevel fires.
			CurrentLevel++;
			NextLevelButton.SetCurrentLevel(CurrentLevel);
			StartCoroutine(StartLevelCoroutine());
		}

		private IEnumerator StartLevelCoroutine()
		{
			yield return new WaitForSeconds(0.5f);
			StartLevel();
		}

		private void AnimateClouds()
		{
			Main.Instance.MainAudioPlayer.PlayOneShotSoundSFX(CloudAnimationAudioClip);
			AnimatedCloudController.StartAnimation();
			AnimatedCloudController.OnAnimationDone += OnCloudAnimationDone;
		}

		private void OnCloudAnimationDone()
		{
			// Unsubscribed first, so the handler runs once per animation.
			AnimatedCloudController.OnAnimationDone -= OnCloudAnimationDone;
			CloseScene();
		}

		private void CloseScene()
		{
			Main.Instance.GameStateManager.FireAction(GameAction.OpenMenu);
		}

		private void StartLevel()
		{
			Main.Instance.GameStateManager.FireAction(GameAction.StartLevel, CurrentLevel);
		}

		protected override void Awake()
		{
			base.Awake();
			// Read here to capture the scene's initial panel state, which SetData uses later.
			ShowBottomPanel = BottomPanel.gameObject.activeSelf;
			ScrollViewController.GetScrollRect().SetFullScrollView(false);
			// Registers this controller with LevelTreeState, and OnDestroy clears the
			// registration.
			Main.Instance.GameStateManager.LevelTreeState.UiController = this;
			EnergyUiController.Initialize();

			Main.Instance.EnergyController.OnEnergyRefilled += OnEnergyRefilled;

			TryShowManualNewsButton(Main.Instance.AdManager.ManualNewsImage);
			Main.Instance.AdManager.ManualNewsReady += OnManualNewsReady;

			// The remove-ads button stays hidden unless ads are on and purchases are ready. If
			// purchases aren't ready yet, OnInitialized may show it later.
			if (!Main.Instance.AdManager.AdsEnabled || !Main.Instance.IAPManager.PurchaseReady)
			{
				RemoveAdsButton.gameObject.SetActive(false);
				if (!Main.Instance.IAPManager.PurchaseReady)
				{
					Main.Instance.IAPManager.Initialized += OnInitialized;
				}
			}

			SetRemoveAdsButtonHeight();
		}

		private void OnInitialized(System.Object sender, EventArgs e)
		{
			Main.Instance.IAPManager.Initialized -= OnInitialized;
			// Unity's bool check is false for destroyed objects, so the handler does nothing if
			// this controller or its button was destroyed before purchases initialized.
			if (this && RemoveAdsButton && Main.Instance.AdManager.AdsEnabled)
			{
				RemoveAdsButton.gameObject.SetActive(true);
			}
		}

		private void SetRemoveAdsButtonHeight()
		{
			RectTransform remove_ads_trans = RemoveAdsButton.GetComponent<RectTransform>();
			var x = CanvasScale.GetComponent<CanvasScaler>().referenceResolution.x;
			var y = CanvasScale.GetComponent<CanvasScaler>().referenceResolution.y;
			// screen info
			var screenWidth = Screen.width;
			var screenHeight = Screen.height;
			// multiplicator from reference resolution to screen resolution
			var scale = 1.0f;

			// Converts the banner height from pixels to canvas units. Example with a 1080x1920
			// reference: a 1125x2436 screen is relatively narrower, so scale = 1080 / 1125 = 0.96
			// and a 150 px banner becomes 144 units. A 1536x2048 screen instead gives 1920 / 2048
			// = 0.9375.
			if ((x / y) > ((float)screenWidth / screenHeight))
			{
				// x is the constant check -> checking determinant by y
				scale = x / screenWidth;
			}
			else
			{
				// y is the constant check -> checking determinant by x
				scale = y / screenHeight;
			}
			remove_ads_trans.anchoredPosition = new Vector2(remove_ads_trans.anchoredPosition.x, Main.Instance.AdManager.BannerHeightInPx * scale);
		}

		private void OnManualNewsReady(System.Object sender, ManualNewsEventArgs e)
		{
			TryShowManualNewsButton(e.Image);
		}

		private void TryShowManualNewsButton(Texture2D image)
		{
			// The news button is shown only when there is both an image and a target RawImage.
			// Without GridButton nothing changes.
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

		protected override void OnDestroy()
		{
			Main.Instance.GameStateManager.LevelTreeState.UiController = null;
			Main.Instance.EnergyController.OnEnergyRefilled -= OnEnergyRefilled;
			Main.Instance.AdManager.ManualNewsReady -= OnManualNewsReady;

			base.OnDestroy();
		}

		public void SetTopPanelActive(bool visible)
		{
			TopPanel.gameObject.SetActive(visible);
			if (visible)
			{
				// The timer and energy display are refreshed each time the panel is shown.
				EnergyTimer.UpdateTime();
				EnergyUiController.OnReset();
			}
		}

		private void OnEnergyRefilled()
		{
			EnergyTimer.gameObject.SetActive(false);
			EnergyFull.gameObject.SetActive(true);
		}

		private void InitJelly()
		{
			// Looks up the gradient offset for JellyType and writes it to the shader's
			// _GradientOffsetY. Renderer.material gives this renderer its own material instance,
			// so other renderers sharing the material are unaffected.
			var gradientOffsetProperty = Shader.PropertyToID("_GradientOffsetY");
			var offset = Main.Instance.LevelsManager.LevelsController.PogTypeGradientOffsetMap[JellyType];
			JellyMaterial.material.SetFloat(gradientOffsetProperty, offset);
		}
	}
}
