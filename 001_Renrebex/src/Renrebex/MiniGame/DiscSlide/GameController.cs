/*
 * Runs the DiscSlide mini game: it wires up the controllers and object pools, starts and resets
 * levels, turns a released drag into a pog launch, and settles pog collisions into merges, ice
 * hits and sounds. Pickup hits can split a pog or start a Mariachi state that pauses input and
 * lifts every pog of one type above the others. Each frame the pools and UI are updated even while
 * paused, but the level-transition countdown is not. Each fixed step runs a periodic check that
 * ends the game once everything is still and no moves remain.
 */
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using System.Collections.Generic;
using UnityEngine;
using Renrebex.Util;
using Renrebex.MiniGameTemplate.UI.Controller;

namespace Renrebex.MiniGame.DiscSlide
{
	public class GameController : MiniGameObject
	{
		/// <summary>
		/// Singleton reference that OnInitialize assigns; other DiscSlide code, such as
		/// IndicatorController, reads tuning values and the SoundController through it.
		/// </summary>
		public static GameController Instance = null;

		//Const
		private const string IsLevelWithIceReachedKey = "discslide.isLevelWithIceReachedKey";


		#region Unity Editor

		[Header("Controllers")]
		[SerializeField]
		public TouchController TouchController;
		[SerializeField]
		public PlayerController PlayerController;
		[SerializeField]
		public SoundController SoundController;
		[SerializeField]
		public CameraController CameraController;
		[SerializeField]
		public TutorialController TutorialController;
		[SerializeField]
		public IndicatorController IndicatorController;
		[SerializeField]
		public MyUiController MyUiController;
		[SerializeField]
		public LevelGenerator LevelGenerator;
		[SerializeField]
		public BackgroundController BackgroundController;	
		[SerializeField]
		private DebugController DebugControllerPrefab;


		[Header("Pools")]
		[SerializeField]
		public PogsPool PogsPool;
		[SerializeField]
		public PickupsSplitterPool PickupsSplitterPool;
		[SerializeField]
		public PickupsMariachiPool PickupsMariachiPool;
		[SerializeField]
		public PickupsOilPool PickupsOilPool;
		[SerializeField]
		public PickupsRocketPool PickupsRocketPool;

		[SerializeField]
		public MariachiCostumePool MariachiCostumePool;
		[SerializeField]
		public BarrierWallPool BarrierWallPool;


		[Header("Prefabs and Game Objects")]
		[SerializeField]
		public PogController pogPrefab;
		[SerializeField]
		public PickupController pickupPrefab;
		

		[SerializeField]
		public ParticleSystem MariachiCostumePS;
		[SerializeField]
		public Animator ScreenDimmerAnimator;

		[Header("Pog Parameters")]	
		[Tooltip("When pog splits and the velocity is lower than this, a push is applied")]
		[SerializeField]
		public AnimationCurve LaunchForceCurve;

		[SerializeField]
		public float pogMinSpawnDistance;

		[Header("Wall Borders")]
		[SerializeField]
		public float minX;
		[SerializeField]
		public float maxX;
		[SerializeField]
		public float minY;
		[SerializeField]
		public float maxY;


		[Header("Post Process VFX")]
		[SerializeField]		
		public LevelTransition LevelTransitionType;	
		[SerializeField]
		public VfxController VfxController;
		[SerializeField]
		public ChromaticAbberation ChromaticAbberation;

		[SerializeField]
		public Material BubblesEndLevelMaterial;

		#endregion

		#region Variables

		private float MovesCheckDelayTimer = 0;
		private float MovesCheckTimer = 0;

		private bool IsNextLevelTransition = false;
		private float NextLevelTime = 0;

		private float GameStartTime;
		private float LevelStartTime;

		public DebugController DebugController { get; private set; }
		public float PogRadius { get; private set; }

		public float PickupRadius { get; private set; }

		public Vector3 LastPogJoinPosition { get; private set; }

		/// <summary>
		/// Maps a pog pair key of the form "lowerId-higherId" to the last frame in which that
		/// pair's enter or exit was handled, so each pair is processed once per frame.
		/// </summary>
		private Dictionary<string, int> CollisionEnterHandlings = new Dictionary<string, int>();
		private Dictionary<string, int> CollisionExitHandlings = new Dictionary<string, int>();

		/// <summary>
		/// Two counters of launches: index 0 counts normalized pull distances below 0.5 and index 1
		/// counts the rest. ResetVariables reallocates the array, so a level must have been started
		/// before the first release.
		/// </summary>
		private int[] PullDistanceStatistics;

		/// <summary>
		/// Number of pickups currently running, raised by OnPickupActivate and lowered by
		/// OnPickupEnd; while above zero the moves check is skipped.
		/// </summary>
		private int ActivePickups = 0;

		[Header("Game Parameters")]
		[SerializeField]
		public int IceHitCount = 2;
		[Tooltip("Start checking moves after a delay")]
		[SerializeField]
		private float MovesCheckDelay = 1f;
		[Tooltip("Check moves every cycle")]
		[SerializeField]
		private float MovesCheckInterval = 1f;
		[SerializeField]
		private float NextLevelDelayTutorial = 1f;
		[SerializeField]
		private float NextLevelDelay = 2f;
		[SerializeField]
		public int MovesProgressBarBlinkLastNMoves = 3;

		[Header("Camera Settings")]
		[SerializeField]
		public float SqrFingerOffsetThreshold = 1f;

		[SerializeField]
		public float CameraEdgeThresholdTop = 1f;
		[SerializeField]
		public float CameraEdgeThresholdBottom = 1f;
		[SerializeField]
		public float CameraEdgeThresholdSide = 1f;

		[SerializeField]
		public float MaxCameraEdgeOffsetTop = 1f;
		[SerializeField]
		public float MaxCameraEdgeOffsetBottom = 1f;
		[SerializeField]
		public float MaxCameraEdgeOffsetSides = 1;

		[SerializeField]
		public float MinLaunchDistance = 0.5f;
		[SerializeField]
		public float MaxLaunchDistance = 0.8f;

		[SerializeField]
		public float MinLaunchForce = 500f;
		[SerializeField]
		public float MaxLaunchForce = 1300f;

		[SerializeField]
		public float PogRotationSpeed = 10f;

		[SerializeField]
		public float PogStopSpeedThreshold = 0.1f;
		[SerializeField]
		public float PogSlowdownSpeedThreshold = 2;
		[SerializeField]
		public float SlowdownDragFactor = 2;

		[SerializeField]
		private float IceCollisionBounceFactor = 0.5f;
		[SerializeField]
		private float IceImpactVelocityTreshold = 1f;

		[Header("Splitting Settings")]		
		[SerializeField]
		public float SplitSpeedFactor = 0.4f;
		[SerializeField]
		public float SplitRandomAngle = 20f;
		[SerializeField]
		public float MinSplittingPogVelocity = 0.1f;
		[SerializeField]
		public float SplitterRepelForce = 10f;
		[SerializeField]
		public float SplitterRepelRadiusFactor = 2f;

		#endregion

		/// <summary>
		/// False while pogs may still be moving after a merge or split. The moves check only runs
		/// while this is false, and sets it back to true once the pool reports every pog still.
		/// </summary>
		public bool AllStill = true;
		[HideInInspector]
		public bool IsInMariachiState = false;

		public LevelsManager LevelsManager { get; private set; }

		public LevelsController LevelsController { get; private set; }
		#region Main Functions
		
		/// <summary>
		/// Instance is assigned first, so any code reached from InitializeAdditionalPrefabs can
		/// already use GameController.Instance.
		/// </summary>
		protected override void OnInitialize()
		{
			Instance = this;

			LevelsManager = Main.Instance.LevelsManager;
			LevelsController = LevelsManager.LevelsController;

			// World radii come from the prefab's x scale times its collider radius, e.g. scale 0.5
			// and radius 1 give 0.5. The cast throws if ObjectCollider is not a CircleCollider2D.
			PogRadius = pogPrefab.transform.localScale.x * ((CircleCollider2D)pogPrefab.ObjectCollider).radius;
			PickupRadius = pickupPrefab.transform.localScale.x * ((CircleCollider2D)pickupPrefab.ObjectCollider).radius;
			
			InitializeAdditionalPrefabs();
		}

		/// <summary>
		/// Pools, UI, VFX and tutorial keep updating while paused so their own animations can run;
		/// only the next-level countdown stops.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();

			PogsPool.CustomUpdate();
			PickupsSplitterPool.CustomUpdate();
			PickupsMariachiPool.CustomUpdate();
			PickupsOilPool.CustomUpdate();
			PickupsRocketPool.CustomUpdate();
			MariachiCostumePool.CustomUpdate();
			BarrierWallPool.CustomUpdate();
			MyUiController.CustomUpdate();
			VfxController.CustomUpdate();
			TutorialController.CustomUpdate();

			if (Paused)
				return;

			UpdateTransitionToNextLevel();
			
		}

		protected override void OnFixedUpdate()
		{
			base.OnFixedUpdate();

			// The pog pool's physics update always runs; only the moves check is held while
			// paused.
			PogsPool.CustomFixedUpdate();
			
			if (Paused)
				return;

			FixedUpdateCheckMoves();			
		}
		#endregion
		#region Init Functions
		public void InitializeAdditionalPrefabs()
		{
			TouchController.Initialize();
			PlayerController.Initialize();
			BackgroundController.Initialize();
			

			PogsPool.Initialize();
			PickupsSplitterPool.Initialize();
			PickupsMariachiPool.Initialize();

			PickupsOilPool.Initialize();
			PickupsRocketPool.Initialize();
			MariachiCostumePool.Initialize();

			BarrierWallPool.Initialize();

			TutorialController.Initialize();
			MyUiController.Initialize();
			SoundController.Initialize();
			LevelGenerator.Initialize();

			// The debug controller exists only in prod or devel builds with the in-game debug flag
			// on. It is parented to this object's parent without keeping its world position, and
			// DebugController stays null otherwise, which the null checks elsewhere rely on.
			if (BuildConfig.IsProdOrDevel && DebugController.IsShowDebugInGame)
			{
				DebugController = Instantiate(DebugControllerPrefab);
				DebugController.Initialize();
				DebugController.transform.SetParent(transform.parent, false);

				MainSceneGuiController.Instance.ButtonDebug2.gameObject.SetActive(true);
			}			
		}
		
		public override void OnReset()
		{
			StartNewGame();
		}

		#endregion

		#region Level Functions
		
		public void StartNewGame()
		{
			SetPaused(false);

			GameStartTime = Time.time;

			StartLevel(true);

		}

		public void StartLevel(bool levelUp = true)
		{
			ResetLevel();

			SoundController.PlayLevelStart();

			LevelStartTime = Time.time;
		}

		/// <summary>
		/// Clears per-level state first, loads the current level before the pools reset and the
		/// generator spawns its elements, and only then resets the UI and energy.
		/// </summary>
		public void ResetLevel()
		{
			ResetVariables();

			TouchController.OnReset();
			LevelsController.Reset();
			LevelsController.LoadCurrentLevel();

			BackgroundController.OnReset();
			PlayerController.ResetLevelData();

			PogsPool.OnReset();
			PickupsSplitterPool.OnReset();
			PickupsMariachiPool.OnReset();
			PickupsOilPool.OnReset();
			PickupsRocketPool.OnReset();

			MariachiCostumePool.OnReset();
			BarrierWallPool.OnReset();

			CameraController.OnReset();
			IndicatorController.OnReset();

			LevelGenerator.OnReset();
			LevelGenerator.SpawnLevelElements();

			MyUiController.OnReset();
			Main.Instance.EnergyController.OnReset();

			// Running this after SpawnLevelElements means SetSimulating(true) also reaches the
			// pogs that were just spawned.
			ResetMariachi();

			if (DebugController != null)
			{
				DebugController.OnReset();
			}
		}

		public override void SetPaused(bool paused)
		{
			base.SetPaused(paused);

			MyUiController.SetPaused(paused);
			TouchController.SetPaused(paused);
			IndicatorController.SetPaused(paused);
			TutorialController.SetPaused(paused);
			PickupsSplitterPool.SetPaused(paused);
			PickupsMariachiPool.SetPaused(paused);
			PickupsOilPool.SetPaused(paused);
			PickupsRocketPool.SetPaused(paused);
			MariachiCostumePool.SetPaused(paused);
			BarrierWallPool.SetPaused(paused);
			CameraController.SetPaused(paused);
			PogsPool.SetPaused(paused);
			VfxController.SetPaused(paused);
			SoundController.SetPaused(paused);

			// Unpausing has just re-enabled touch, indicator and tutorial, so while a Mariachi
			// state is active they and the pogs are put back into the non-simulating state.
			if (IsInMariachiState && !paused)
            {
				SetSimulating(false);
            }			
		}

		/// <summary>
		/// Input, indicator and tutorial are paused exactly when simulation is off, and every
		/// spawned pog gets the same simulating flag.
		/// </summary>
		private void SetSimulating(bool simulating)
        {
			TouchController.SetPaused(!simulating);
			IndicatorController.SetPaused(!simulating);
			TutorialController.SetPaused(!simulating);

			foreach (var pog in PogsPool.SpawnedItems)
			{
				((PogController)pog).SetSimulating(simulating);
			}
		}
		
		public void LevelDone()
		{
			MyUiController.SetCloseButtonVisible(false);			
			SoundController.PlayLevelComplete();
			PlayerController.OnLevelDone();

			if (!PlayerController.TutorialCompleted)
			{
				TutorialController.LevelDone();
			}

			// The level counter advances here at once; the next level itself is started later by
			// UpdateTransitionToNextLevel after NextLevelTime runs out. The tutorial uses its own,
			// shorter default delay.
			LevelsController.LevelUp(1);
			IsNextLevelTransition = true;
			NextLevelTime = PlayerController.TutorialCompleted ? NextLevelDelay : NextLevelDelayTutorial;

			MyUiController.OnLevelDone();

			if (PlayerController.TutorialCompleted)
			{
				Main.Instance.UserStateManager.Commit();
				Main.Instance.UserStateManager.Sync();
			}
		}

		/// <summary>
		/// On the normal path LevelDone has already advanced LevelsController, so amount is applied
		/// only for debug jumps. The user state is committed before the level restarts.
		/// </summary>
		public void LevelUp(int amount, bool fromDebug = false)
		{
			PlayerController.LevelUp();
			
			MyUiController.OnLevelUp();

			if (fromDebug)
			{
				LevelsController.LevelUp(amount);
			}

			Main.Instance.UserStateManager.Commit();
			StartLevel();
		}

		public void LevelDown(int amount)
		{
			LevelsController.LevelDown(amount);

			MyUiController.OnLevelDown();

			StartLevel(false);
		}

		public void OnPogTouch(PogController pog, Vector3 touchPosition)
		{
			if (MiniGameController.Instance.IsTutorialPhase)
			{

			}
		}

		public void OnPogRelease(PogController pog, Vector3 touchPosition)
		{
			PlayerController.OnPogRelease();
			MyUiController.OnPogRelease();

			if (DebugController != null)
			{
				DebugController.RefreshText();
			}
				

			// The launch vector points from the finger to the pog, i.e. away from the drag, like a
			// slingshot; converting to Vector2 drops the z difference.
			Vector2 dragVector = pog.transform.position - touchPosition;

			float pullDistance;
			float pullForce = CalculatePullForce(dragVector, out pullDistance);

			pog.ShootPog(dragVector, pullForce, true);

			UpdatePullDistanceStatistics(pullDistance);

			// Restarts the delay so the moves check waits at least MovesCheckDelay seconds after
			// each shot.
			MovesCheckDelayTimer = MovesCheckDelay;

			SoundController.PlayShootPog();
		}
		
		private void UpdatePullDistanceStatistics(float pullDistanceNormalized)
        {
			if (pullDistanceNormalized < 0.5f)
            {
				PullDistanceStatistics[0]++;
            }
            else
            {
				PullDistanceStatistics[1]++;
            }
        }

		/// <summary>
		/// Normalizes the drag length between MinLaunchDistance and MaxLaunchDistance, shapes it
		/// with LaunchForceCurve and blends between the force limits. E.g. a curve value of 0.5
		/// with 500 and 1300 gives 900; Mathf.Lerp clamps the curve value to 0..1.
		/// </summary>
		private float CalculatePullForce(Vector2 dragVector, out float pullDisNormalized )
        {
			float pullDistance = dragVector.magnitude;
			float minDistance = GameController.Instance.MinLaunchDistance;
			float maxDistance = GameController.Instance.MaxLaunchDistance;

			pullDisNormalized = MathUtils.RemapValue(pullDistance, minDistance, maxDistance);

			float launchForce = Mathf.Lerp(MinLaunchForce, MaxLaunchForce, LaunchForceCurve.Evaluate(pullDisNormalized));

			return launchForce;
        }

		public void OnPogCancelTouch(PogController pog)
		{
			if (pog != null)
			{
				pog.SetPogType(pog.CurrentPogType);
			}
		}

		/// <summary>
		/// Orders the two ids so both pogs of a pair produce the same key (ids 7 and 3 give "3-7").
		/// It returns true when that key was already handled in the current frame, so the second
		/// report of the same contact is skipped; otherwise it records the frame and returns false.
		/// </summary>
		public bool UpdateCollisionPairs(Dictionary<string, int> CollisionHandlingsData, PogController pog1, PogController pog2)
        {
			PogController temp = pog1;

			if (pog2.Id < pog1.Id)
			{
				pog1 = pog2;
				pog2 = temp;
			}

			string hash = pog1.Id + "-" + pog2.Id;

			if (CollisionHandlingsData.ContainsKey(hash) && CollisionHandlingsData[hash] == Time.frameCount)
				return true;

			if (!CollisionHandlingsData.ContainsKey(hash))
				CollisionHandlingsData.Add(hash, Time.frameCount);
			else
				CollisionHandlingsData[hash] = Time.frameCount;

			return false;
		}

		public void OnPogsCollideEnter(PogController dominantPog, PogController submisivePog)
		{
			if (UpdateCollisionPairs(CollisionEnterHandlings, dominantPog, submisivePog))
				return;

			// A Mariachi master pog is always treated as dominant, so it is the one that absorbs
			// the other.
			if (submisivePog.MariachiController.IsMaster)
			{
				PogController temp = dominantPog;
				dominantPog = submisivePog;
				submisivePog = temp;
			}

			bool isAnyPogIce = dominantPog.IsIce || submisivePog.IsIce;

			// Collisions involving ice never merge or play the pog sound here; ice is handled on
			// collision exit instead.
			if (!isAnyPogIce)
			{
				bool IsSamePogType = dominantPog.CurrentPogType == submisivePog.CurrentPogType;
				bool IsAnyPogSplitted = dominantPog.IsSplitted || submisivePog.IsSplitted;

				if (IsSamePogType && !IsAnyPogSplitted)
				{
					OnPogsMerge(dominantPog, submisivePog);
				}
				else
				{
					SoundController.PlayCollidePogPog(dominantPog.RigidBody2D.velocity.magnitude);
				}
			}
		}

		public void OnPogsCollideExit(PogController dominantPog, PogController submisivePog)
		{
			if (UpdateCollisionPairs(CollisionExitHandlings, dominantPog, submisivePog))
				return;

			// Ice takes a hit only when the dominant pog leaves faster than
			// IceImpactVelocityTreshold, and that pog then keeps IceCollisionBounceFactor of its
			// speed, e.g. 4 becomes 2 with the defaults.
			bool isVelocityAboveTreshold = dominantPog.RigidBody2D.velocity.magnitude > IceImpactVelocityTreshold;

			if (submisivePog.IsIce && isVelocityAboveTreshold)
			{
				submisivePog.HitIce();
				dominantPog.RigidBody2D.velocity *= IceCollisionBounceFactor;
			}
		}

		public void OnPogsMerge(PogController dominantPog, PogController submisivePog)
		{
			// With exactly two pogs left, both at rest and no Mariachi state, the merge is
			// ignored.
			if (!IsInMariachiState && !dominantPog.IsMoving && !submisivePog.IsMoving && PogsPool.NrSpawnedItems == 2)
			{
				//stop frame not set, animation is already running
				return;
			}

			AllStill = false;
			dominantPog.JellyVfxController.ChangeJellyShape();

			LastPogJoinPosition = dominantPog.gameObject.transform.position;
            PlayerController.OnPogsJoined(submisivePog.CurrentPogType);

			if (TouchController.PressedPogController == submisivePog)
            {
				TouchController.TouchActive(false);
			}			

			submisivePog.ShrinkPog(dominantPog.transform);

			// When the pool counts only one pog of the dominant type, this is the last pair of
			// that type. Both pogs shrink toward each other, stop, lose their trails, and the
			// final-merge effects play instead of the ordinary jelly merge.
			if (PogsPool.NrSpawnedTypes(dominantPog.CurrentPogType) == 1)
			{
				dominantPog.ShrinkPog(submisivePog.transform);
				dominantPog.RigidBody2D.velocity = submisivePog.RigidBody2D.velocity = Vector2.zero;

				SoundController.PlayMergeLastPog();
				submisivePog.JellyVfxController.StartFinalMergeVfx( submisivePog.CurrentPogType );
				submisivePog.JellyVfxController.SetTrailEnabled(false);
				dominantPog.JellyVfxController.SetTrailEnabled(false);
				VfxController.StartCameraShake();
				VfxController.StartScreenGlowEffect();
			}
			else
			{
				SoundController.PlayMergePogPog();

				VfxController.StartJellyMergeEffect(submisivePog.transform.position);
			}

			// The level counts as done when the pool reports no spawned pogs after the shrink
			// calls above; HandleExtraMoves is told this before LevelDone runs.
			bool levelDone = PogsPool.NrSpawnedItems == 0;

			PlayerController.HandleExtraMoves(levelDone);

			if (levelDone)
			{
				LevelDone();				
			}

			

			if (DebugController != null)
			{
				DebugController.RefreshText();
			}
		}


		/// <summary>
		/// Every pickup is activated first. A splitter only splits a pog that is moving and not
		/// already split, Mariachi and rocket pickups are despawned from their pools, and oil has
		/// no extra handling here.
		/// </summary>
		public void OnPickupCollision(PogController pog, PickupController pickup)
        {
			pickup.Activate();
			if (pickup is PickupSplitterController)
			{
				if (!pog.IsSplitted && pog.IsMoving)
				{
					SplitPog(pog);
				}
			}
			else if (pickup is PickupMariachiController)
			{			
				PickupsMariachiPool.DespawnItem(pickup, false);			
				StartMariachiState(pog);
			}
			else if (pickup is PickupOilController)
			{
				
			}
			else if (pickup is PickupRocketController)
			{
				PickupsRocketPool.DespawnItem(pickup, false);
			}
		}

		public void OnPickupActivate()
        {
			ActivePickups++;
        }

		public void OnPickupEnd()
        {
			ActivePickups--;
        }

		/// <summary>
		/// The new pog starts at the original's position and rotation with mirrored spin. Both pogs
		/// get SplitSpeedFactor of the original velocity, e.g. speed 5 becomes 2 with 0.4.
		/// </summary>
		private PogController SplitPog(PogController pog)
        {
			AllStill = false;
			PogController splittedPog = PogsPool.SpawnPog(pog.CurrentPogType);

			pog.OnSplitPog();
			splittedPog.OnSplitPog();

			Vector2 newPogVelocity = pog.RigidBody2D.velocity * SplitSpeedFactor;

			splittedPog.transform.position = pog.transform.position;
			splittedPog.transform.rotation = pog.transform.rotation;

			//Rotate pog smoothly
			splittedPog.RigidBody2D.angularVelocity = pog.RigidBody2D.angularVelocity * -1f;
			
			float firstAngle = SplitRandomAngle;
			float secondAngle = SplitRandomAngle;

			// One pog is turned clockwise and the other counter-clockwise by 45 ± SplitRandomAngle
			// degrees, so with 20 the two paths open between 50 and 130 degrees apart.
			float firstPogVelocityAngle = 45f + Util.StaticRandom.NextFloat(-firstAngle, firstAngle);
			float secondPogVelocityAngle = 45f + Util.StaticRandom.NextFloat(-secondAngle, secondAngle);

			pog.RigidBody2D.velocity = Quaternion.Euler(0, 0, -firstPogVelocityAngle) * newPogVelocity;
			splittedPog.RigidBody2D.velocity = Quaternion.Euler(0, 0, secondPogVelocityAngle) * newPogVelocity;

			SoundController.PlaySplitPog();

			pog.JellyVfxController.StartGlowVfx(255f);
			splittedPog.JellyVfxController.StartGlowVfx(255f);

			return splittedPog;
		}
		#endregion

		#region Mariachi
		/// <summary>
		/// Reverses everything StartMariachiState changes: simulation and input back on, screen
		/// undimmed, pog–pickup and wall collisions restored, and all pogs rendered on the shared
		/// queue.
		/// </summary>
		private void ResetMariachi()
        {
			IsInMariachiState = false;
			SetSimulating(true);
			ScreenDimmerAnimator.SetBool("IsDimmed", false);
			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(Layers.Pog), LayerMask.NameToLayer(Layers.Pickup), false);
			Instance.PogsPool.SetIgnoreWallsCollision(false);
			PogController.RenderAllOnSameQueue(PogController.RenderQueue);
		}
		/// <summary>
		/// Stops simulation and input, dims the screen, makes pogs ignore pickups and walls, and
		/// puts every pog of the touched pog's type into the Mariachi state, with the touched pog
		/// passed as the master.
		/// </summary>
		private void StartMariachiState(PogController pog)
        {
			IsInMariachiState = true;
			SetSimulating(false);
			ScreenDimmerAnimator.SetBool("IsDimmed", true);

			VfxController.EmitConfetti();
			VfxController.TriggerScreenFlash();

			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(Layers.Pog), LayerMask.NameToLayer(Layers.Pickup), true);
			Instance.PogsPool.SetIgnoreWallsCollision(true);
			PogController.RenderTypeAboveOtherTypes(true, pog.CurrentPogType);

			var pogs = PogsPool.GetAllOfType(pog.CurrentPogType);
			int i = 0;

			// Non-master pogs get render queues four apart and the master gets the next slot after
			// them, so it draws on top. E.g. with two other pogs, they get RenderQueueAbove+0 and
			// +4 and the master gets +8.
			foreach (var current in pogs)
            {
				current.MariachiController.SetMariachiState(true, current.transform, current == pog);

				if (current == pog)
					continue;

				current.MariachiController.SetRenderQueue(PogController.RenderQueueAbove + i);
				i += 4;
			}

			pog.MariachiController.SetRenderQueue(PogController.RenderQueueAbove + i);

			SoundController.PlayMariachiLoop(true);
			MiniGameController.Instance.PauseBackgroundMusic(true);
		}

		public void StopMariachiState()
        {
			ResetMariachi();
			SoundController.PlayMariachiLoop(false);
			SoundController.PlayMariachiEnd();
			MiniGameController.Instance.PauseBackgroundMusic(false);
		}
		#endregion
		#region Back pressed
		public void OnExit()
        {
			if (IsInMariachiState)
            {
				StopMariachiState();
			}
        }
		#endregion
		#region Game Over and Retry
		/// <summary>
		/// The game is paused first. During the tutorial the level is retried and play resumes at
		/// once, with no energy loss or game-over UI. Otherwise an energy cell is removed, game
		/// over is reported to the UI and player, any Mariachi state is ended, and user state is
		/// committed.
		/// </summary>
		public void GameOver()
		{
			SetPaused(true);

			Main.Instance.WasDialog = true;

			//Tutorial retry
			if (!PlayerController.TutorialCompleted)
			{
				TutorialController.RetryTutorial();
				SetPaused(false);
				return;
			}

			VfxController.StartGameOverOverlayEffect();

			Main.Instance.EnergyController.TryRemoveCell();

			MiniGameController.Instance.GameOver();
			MyUiController.OnGameOver();
			PlayerController.OnGameOver();
			OnExit();
			Main.Instance.UserStateManager.Commit();
		}
		#endregion
		#region Reset and update methods
		/// <summary>
		/// Clears the per-frame collision records, move-check timers, transition state, Mariachi
		/// state including the static master, and the pickup counter for a fresh level.
		/// </summary>
		private void ResetVariables()
		{
			CollisionEnterHandlings.Clear();
			CollisionExitHandlings.Clear();

			PullDistanceStatistics = new int[2];

			MovesCheckDelayTimer = 0;
			MovesCheckTimer = 0;

			IsNextLevelTransition = false;
			NextLevelTime = 0;

			AllStill = true;
			IsInMariachiState = false;
			MariachiController.MasterMariachi = null;
			ActivePickups = 0;
			Main.Instance.WasDialog = false;
		}

		/// <summary>
		/// Counts NextLevelTime down each unpaused frame, then fires the next step once.
		/// </summary>
		private void UpdateTransitionToNextLevel()
		{
			if (IsNextLevelTransition)
			{
				if (NextLevelTime > 0)
				{
					NextLevelTime -= Time.deltaTime;
				}
				else
				{
					IsNextLevelTransition = false;

					// Levels restart directly when transitions are off, during the tutorial, or
					// while CurrentPlayingLevel is at most 1; otherwise the configured level tree
					// or completion dialog is opened through the game state manager.
					if (LevelTransitionType == LevelTransition.NoTransition ||
						!PlayerController.TutorialCompleted ||
						LevelsController.CurrentPlayingLevel <= 1)
					{
						LevelUp(1);
					}
					else if (LevelTransitionType == LevelTransition.LevelTree)
					{
						Main.Instance.GameStateManager.FireAction(GameAction.OpenLevelTree, false);
					}
					else if (LevelTransitionType == LevelTransition.CompletedDialog)
					{
						Main.Instance.GameStateManager.FireAction(GameAction.OpenCompletedDialog);
					}
				}

				
			}
		}

		/// <summary>
		/// Runs only while something may be moving, no pickup is active, the game is not paused,
		/// and neither a level transition nor a Mariachi state is in progress.
		/// </summary>
		private void FixedUpdateCheckMoves()
		{
			if (AllStill == true || ActivePickups > 0)
				return;

			if (Paused)
				return;

			if (IsNextLevelTransition)
				return;

			if (IsInMariachiState)
				return;

			// After a shot, the delay counts down first. The interval timer then runs, and the
			// pool is polled at most once per MovesCheckInterval.
			if (MovesCheckDelayTimer > 0)
			{
				MovesCheckDelayTimer -= Time.fixedDeltaTime;
			}
			else
			{
				bool checkMoves = false;

				MovesCheckTimer += Time.fixedDeltaTime;

				if (MovesCheckTimer >= MovesCheckInterval)
				{
					MovesCheckTimer = 0;
					checkMoves = true;
				}

				if (checkMoves)
				{
					AllStill = PogsPool.IsAllPogsStill();

					if (AllStill)
					{
						var noMoreMoves = GameController.Instance.PlayerController.NoMoreMoves();
						bool shouldIgnoreMoves = ShouldIgnoreMoves();
						var allPogsDestroyed = PogsPool.NrSpawnedItems == 0;

						// The game ends only when all pogs are still, moves are used up, pogs
						// remain, and the tutorial is not ignoring moves. If the device is online
						// and a rewarded video is loaded, the lose dialog opens instead of
						// GameOver.
						if (noMoreMoves && !allPogsDestroyed && !shouldIgnoreMoves)
						{
							if (Main.Instance.O7VesselInterface.Application.IsOnline() &&
								Main.Instance.O7VesselInterface.Video.IsRewardedVideoLoaded())
							{
								Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager.LoseDialogState, this);
							}
							else
							{
								GameOver();
							}							
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false when no TutorialController is assigned or the tutorial is completed.
		/// Otherwise it returns true, unless the current tutorial level exists and does not have
		/// IgnoreMoves set.
		/// </summary>
		private bool ShouldIgnoreMoves()
        {
			if (TutorialController)
			{
				bool shouldProcess = !TutorialController.TutorialCompleted;
				var currentTutorialLevel = TutorialController.GetCurrentTutorialLevel();

				if (currentTutorialLevel != null)
				{
					shouldProcess = shouldProcess && currentTutorialLevel.IgnoreMoves;
				}

				return shouldProcess;
			}
			
			return false;
        }
		#endregion
	}
}
