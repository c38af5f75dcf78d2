/*
 * Keeps the game's ad state and passes it to the platform's banner, video and news services
 * through Main.Instance, with Setup run after construction to load the initial values. AdsEnabled
 * drives BannerEnabled, interstitial visibility is estimated by a counter fed by OnAppPause and
 * OnUpdate, and rewarded videos use a one-shot close handler that grants an extra life or moves,
 * or ends the game.
 */
using System;
using System.IO;
using Renrebex.Sdk;
using Renrebex.Util;

namespace Ad {
	using Renrebex.MiniGameTemplate;
	using UnityEngine;

	public class AdManager : IDisposable {
		private const string Tag = "AdManager";

		private const string AdInterestBasedTrackingDisabledKey = "AdManager.AdInterestBasedTrackingDisabledKey";

		private const int RewardExtraMoves = 2;

		private const int AdBannerHeight = 100;

		private RewardType currentRevardedVideoType = RewardType.NONE;

		private bool adsEnabled;

		private bool bannerEnabled;

		private int bannerHeightInPx;

		private float bannerHeight;

		private bool postitialReady = false;
		
		private bool debugMode = false;

		private bool videoAdVisible;

		/// <summary>
		/// Set to 4 when an interstitial is requested and counted down once per OnUpdate; while it
		/// is above zero, an app pause is taken as the interstitial being on screen.
		/// </summary>
		private int interstitialShowCounter = 0;

		private bool interstitialVisible = false;

		private bool adInterestBasedTrackingDisabled;

		public event EventHandler<ManualNewsEventArgs> ManualNewsReady;

		public bool AdInterestBasedTrackingDisabled {
			get { return adInterestBasedTrackingDisabled; }
			// Each assignment writes the value to UserPrefs and schedules a delayed save, even
			// when the value is unchanged.
			set {
				adInterestBasedTrackingDisabled = value;
				UserPrefs.SetBool(AdInterestBasedTrackingDisabledKey, adInterestBasedTrackingDisabled);
				UserPrefs.SaveDelayed();
			}
		}

		public string ManualNewsImagePath { get; private set; }

		public Texture2D ManualNewsImage { get; private set; }
		
		public AdManagerPaidUserProvider AdManagerPaidUserProvider { get; set; }
		

		public AdManager() {
			Main.Instance.O7VesselInterface.News.OnManualNewsReady += OnManualNewsReady;
		}

		public void Setup() {
			// AdsEnabled only acts on a change, so starting from the default false, a false value
			// from user state calls neither Show nor Hide on the banner.
			AdsEnabled = Main.Instance.UserState.EnableAds;
			AdInterestBasedTrackingDisabled = UserPrefs.GetBool(AdInterestBasedTrackingDisabledKey);
			// Setting 160 also derives BannerHeight as a fraction of the screen; on a
			// 1920-pixel-tall screen that is 160 / 1920 ≈ 0.083.
			BannerHeightInPx = Constants.AdBannerHeight;
		}

		public bool AdsEnabled {
			get { return adsEnabled; }
			set {
				if (adsEnabled == value) {
					return;
				}
				adsEnabled = value;
				BannerEnabled = value;
			}
		}

		public bool BannerEnabled {
			get { return bannerEnabled; }
			set {
				if (bannerEnabled == value) {
					return;
				}

				bannerEnabled = value;

				if (value) {
					Main.Instance.O7VesselInterface.Banner.Show();
				}
				else {
					Main.Instance.O7VesselInterface.Banner.Hide();
				}
			}
		}

		public int BannerHeightInPx {
			get {
				// Reports 0 while the banner is off or the platform says the app is offline; the
				// stored value is kept for when both conditions hold again.
				if (!BannerEnabled || !HasInternetConnection()) {
					return 0;
				}
				return bannerHeightInPx;
			}
			internal set {
				if (value == bannerHeightInPx) {
					return;
				}
				bannerHeightInPx = value;
				BannerHeight = 1f / Screen.height * value;
			}
		}

		public float BannerHeight {
			get {
				if (!BannerEnabled) {
					return 0;
				}
				return bannerHeight;
			}
			private set { bannerHeight = value; }
		}

		public bool IsAdVisible {
			get { return videoAdVisible || interstitialVisible; }
		}
		
		public bool IsVideoAdVisible {
			get { return videoAdVisible; }
		}

		public bool IsInterstitialVisible {
			get { return interstitialVisible; }
		}

		/// <summary>
		/// Converts the banner height into a container's units by the container-to-screen ratio,
		/// e.g. 160 px with a 1080 container on a 1920 screen gives 90.
		/// </summary>
		public float BannerHeightInPxNormalized(float containerHeight) {
			return BannerHeightInPx * (containerHeight / Screen.height);
		}

		public void ShowInterstitial() {
			if (!AdsEnabled) {
				return;
			}
			interstitialShowCounter = 4;
			Main.Instance.O7VesselInterface.Video.ShowInterstitial();
		}

		public void SetDebugMode(bool isDebugMode) {
			if (BuildConfig.IsProdOrDevel) {
				debugMode = isDebugMode;
			}
		}

		public void OnAppPause () {
			// Only a pause that comes before four OnUpdate calls have passed since
			// ShowInterstitial marks the interstitial as visible.
			if(interstitialShowCounter > 0) {
				interstitialVisible = true;
			}
		}
		
		public void OnAppResume () {
		}

		public void OnUpdate() {
			// The fourth call after ShowInterstitial clears the flag, so IsAdVisible then depends
			// only on the video.
			if(interstitialShowCounter > 0) {
				interstitialShowCounter--;
				if (interstitialShowCounter == 0) {
					interstitialVisible = false;
				}
			}
		}

		public bool ShowRewardedVideo(RewardType rewardType) {
			bool isRewardedVideoLoaded = Main.Instance.O7VesselInterface.Video.IsRewardedVideoLoaded();

			if (isRewardedVideoLoaded) {
				videoAdVisible = true;
				currentRevardedVideoType = rewardType;

				// The handler is added on each show and removes itself in OnRewardedVideoClosed,
				// so each close is handled once.
				Main.Instance.O7VesselInterface.Video.OnRewardedVideoClosed += OnRewardedVideoClosed;
				Main.Instance.O7VesselInterface.Video.ShowRewardedVideo(rewardType.ToString());
			}

			return isRewardedVideoLoaded;
		}

		public void ShowNews() {
			Main.Instance.O7VesselInterface.News.Show();
		}

		public void Dispose() {
			Main.Instance.O7VesselInterface.News.OnManualNewsReady -= OnManualNewsReady;
		}

		/// <summary>
		/// Grants or withholds the reward for the type stored by ShowRewardedVideo, then clears
		/// that type and the video-visible flag on every path.
		/// </summary>
		private void OnRewardedVideoClosed(bool shouldGiveReward) {
			Main.Instance.O7VesselInterface.Video.OnRewardedVideoClosed -= OnRewardedVideoClosed;

			if (shouldGiveReward) {
				switch (currentRevardedVideoType) {
					case RewardType.HEART:
						Main.Instance.EnergyController.AddCell();
						Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.Restart);
						break;

					case RewardType.MOVE:
						// Returns the state machine to the play state before adding two moves and
						// unpausing the game controller.
						Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);

						Renrebex.MiniGame.DiscSlide.GameController.Instance.PlayerController.AddExtraMoves(RewardExtraMoves);
						Renrebex.MiniGame.DiscSlide.GameController.Instance.SetPaused(false);
						break;
				}
			} else { //failed

				// Without a reward, a MOVE video still resumes play but ends the game at once; a
				// HEART video closes to the game-over state only when a state is current.
				if (currentRevardedVideoType == RewardType.MOVE) {
					Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);
					Renrebex.MiniGame.DiscSlide.GameController.Instance.GameOver();
				} else if (currentRevardedVideoType == RewardType.HEART && Main.Instance.MiniGameStateManager.CurrentState != null) {
					Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.Close, Main.Instance.MiniGameStateManager.MiniGameGameOverState);
				}

			}

			currentRevardedVideoType = RewardType.NONE;
			videoAdVisible = false;
		}

		/// <summary>
		/// Stores the path even when loading fails; ManualNewsImage stays null unless the file
		/// exists, is non-empty and decodes.
		/// </summary>
		private void OnManualNewsReady(string imagePath) {
			ManualNewsImagePath = imagePath;
			if (ManualNewsImage != null) {
				UnityEngine.Object.Destroy(ManualNewsImage);
			}
			if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath)) {
				var imageData = File.ReadAllBytes(imagePath);
				if (imageData != null && imageData.Length > 0) {
					// The 8x8 size is a placeholder; LoadImage resizes the texture to the decoded
					// image.
					var image = new Texture2D(8, 8);
					if (image.LoadImage(imageData)) {
						ManualNewsImage = image;
					}
                    else {
						ManualNewsImage = null;
					}
				}
                else {
					ManualNewsImage = null;
				}
			} else {
				ManualNewsImage = null;
			}

			if (ManualNewsReady != null) {
				ManualNewsReady(this, new ManualNewsEventArgs {ImagePath = imagePath, Image = ManualNewsImage});
			}
		}

		private bool HasInternetConnection() {
			return Main.Instance.O7VesselInterface.Application.IsOnline();
		}

	}
}
