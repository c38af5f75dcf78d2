/*
 * Runs one pooled disc of the slide mini-game. The Item base drives it: OnInitialize runs once,
 * OnReset runs on each reuse, and OnFixedUpdate runs every physics step. That step advances the
 * shrink, split, touch-pulse and upright-rotation animations, and each one has its own completed
 * flag and a time value that climbs from 0 past 1. Contacts pass through CanHandleCollision and
 * are then sent by tag to GameController handlers. PogsPool spawns pogs and records their spawn
 * data, and in IsAllPogsStill it slows moving pogs and calls OnStill on resting ones.
 * PogTypeObject pairs a type with a gradient offset and turns an index into an enum value.
 */
using UnityEngine;
using Renrebex.Util;
using System.Collections.Generic;

namespace Renrebex.MiniGame.DiscSlide
{
    public class PogController : Item
    {
        /// <summary>
        /// Static counter shared by every pog: each OnInitialize takes the next value as its Id,
        /// and PogsPool.OnInitialize sets it back to 0. The 'new' keyword hides a base member of
        /// the same name.
        /// </summary>
        public new static int Count = 0;

        #region render queue constants
        /// <summary>
        /// Default queue for the jelly material and each pog's Renderer; RenderQueueAbove is
        /// higher, so materials set to it draw after those left at RenderQueue.
        /// </summary>
        public const int RenderQueue = 2990;
        public const int RenderQueueAbove = 2992;
        #endregion

        #region serialize fields
        [Header("Pog References")]
        [SerializeField] public Renderer Renderer;
        [SerializeField] public Transform PogGraphicsTransform;
        [SerializeField] private TextMesh NumberText;
        [SerializeField] private Renderer JellyRenderer;
        [SerializeField] private GameObject SplitterStateGraphics;
        [SerializeField] public Collider2D TouchCollider;
        [SerializeField] public Collider2D ObjectTrigger;

        [Header("Pog Settings")]
        [SerializeField] private AnimationCurve shrinkAnimationCurve;
        [SerializeField] private AnimationCurve SplitAnimationCurve;
        [SerializeField] private AnimationCurve TouchAnimationCurve;
        [SerializeField] public float SplitAnimationSpeed = 2f;
        [SerializeField] private float ShrinkAnimationSpeed = 2f;
        [SerializeField] private float TouchAnimationSpeed = 2f;
        [SerializeField] private float RotateUprightSpeed = 0.1f;
        [SerializeField] private float FinalMergeVelocityFactor = 0.5f;
        [SerializeField] private float MinTouchScale = 1f;
        [SerializeField] private float MaxTouchScale = 1.1f;
        [SerializeField] private float SplitScaleSpeed = 2f;
        [SerializeField] private float SplitScaleFactor = 0.7f;

        [Header("VFX")]
        [SerializeField] public JellyVfxController JellyVfxController;
        [SerializeField] public JellySpringController JellySpringController;
        [SerializeField] public MariachiController MariachiController;
        [SerializeField] public OilController OilController;
        [SerializeField] public RocketController RocketController;

        #endregion

        /// <summary>
        /// Filled by PogsPool.SpawnPog with the type and this pog, and with the position when
        /// SpawnPogAtPosition is used.
        /// </summary>
        public PogSpawnData SpawnData;
        /// <summary>
        /// Velocity saved by SetSimulating(false) and written back by SetSimulating(true); OnReset
        /// zeroes both saved values.
        /// </summary>
        private Vector2 BeforePauseVelocity;
        private float BeforePauseAngularVelocity;
        /// <summary>
        /// Set by ShootPog from its shotByPlayer argument and cleared in OnReset.
        /// </summary>
        [HideInInspector]public bool PegShotByPlayer;
        /// <summary>
        /// Static, so one reference serves every pog and the static render-queue helpers; it is
        /// only set once some pog has run SetReferences.
        /// </summary>
        private static GameController GameController;
        private SoundController SoundController;
        private PickupsSplitterPool PickupsSplitterPool;

        public override string Tag => GetType().Name;
        public PogType CurrentPogType { get; private set; }
        public bool HasChanged { get; private set; }
        /// <summary>
        /// Uses &gt;=, so a pog at exactly the threshold speed counts as moving; with a threshold
        /// of 0.1, a velocity of (0.06, 0.08) has magnitude 0.1 and is moving.
        /// </summary>
        public bool IsMoving => RigidBody2D.velocity.magnitude >= GameController.PogStopSpeedThreshold;
        public int Id { get; private set; }
        public bool ShrinkCompleted { get; private set; }
        public bool SplitAnimationCompleted { get; private set; }
        public bool IsSplitted { get; private set; }

        /// <summary>
        /// Debug text; flags that are off leave empty slots, e.g. "pog(3) T [MOVING,,ICE]" for a
        /// moving, unsplit ice pog.
        /// </summary>
        public override string ToString()
        {
            return $"pog({Id}) {CurrentPogType} " +
                $"[{(!IsMoving ? "NOT MOVING" : "MOVING")}," +
                $"{(IsSplitted ? "SPLITTED" : string.Empty)}," +
                $"{(IsIce ? "ICE" : string.Empty)}]";
        }
        /// <summary>
        /// Graphics scale captured at initialize and restored on every reset, because the shrink,
        /// split and touch animations overwrite it.
        /// </summary>
        private Vector3 InitSpriteScale;
        private int GradientOffsetID;
        private float ShrinkTime;
        private float InitRefractionAmount;
        private int RefractionAmountId;

        #region Animation members
        private float SplitAnimationTime;
        /// <summary>
        /// Transform the shrinking pog slides toward; it must be set whenever the shrink animation
        /// is running, since FixedUpdateShrink reads its position each step.
        /// </summary>
        private Transform MergeTarget;

        #region Touch
        private bool TouchAnimationCompleted;
        private float TouchAnimationTime;
        #endregion

        #region RotateUpright
        private bool RotateUprightCompleted;
        private float RotateUprightTime;
        #endregion

        #region SplitScale
        private bool SplitScaleCompleted;
        /// <summary>
        /// Current uniform scale of the whole transform, eased each step toward SplitTargetScale (1
        /// normally, SplitScaleFactor while split).
        /// </summary>
        private float SplitScale;
        private float SplitTargetScale;
        #endregion
        #endregion

        /// <summary>
        /// Caches references, the initial scale and shader property ids, then marks every animation
        /// completed so none runs until one is triggered.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // initializations
            SetReferences();
            InitSpriteScale = PogGraphicsTransform.transform.localScale;
            RefractionAmountId = Shader.PropertyToID("_RefractionAmount");
            GradientOffsetID = Shader.PropertyToID("_GradientOffsetY");
            // Renderer.material returns this renderer's own material instance, so the refraction
            // and queue changes made here and in ToggleWobbleVFX affect only this pog.
            InitRefractionAmount = JellyRenderer.material.GetFloat(RefractionAmountId);
            JellyRenderer.material.renderQueue = RenderQueue;

            TouchAnimationCompleted = true;
            SplitAnimationCompleted = true;
            RotateUprightCompleted = true;
            SplitScaleCompleted = true;
            ShrinkCompleted = true;

            // Post-increment, so the first pog initialized after the pool resets the counter gets
            // Id 0.
            Id = Count++;

            MariachiController.Initialize();
            RocketController.Initialize();
        }

        private void SetReferences()
        {
            GameController = GameController.Instance;
            SoundController = GameController.SoundController;
            PickupsSplitterPool = GameController.PickupsSplitterPool;
        }

        /// <summary>
        /// Returns a pooled pog to a fresh state before reuse: it clears merge and animation state,
        /// restores drag and colliders, and resets every child controller.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();

            MergeTarget = null;
            PogGraphicsTransform.localScale = InitSpriteScale;
            PegShotByPlayer = false;

            ShrinkCompleted = true;
            SplitScaleCompleted = true;
            SplitTargetScale = 1;
            SplitScale = 1;
            TouchAnimationCompleted = true;
            RotateUprightCompleted = true;

            MariachiController.SetMariachiState(false);
            PegShotByPlayer = false;
            ShrinkTime = 1f;
            // Random starting spin anywhere in [-180, 180] degrees around the z axis.
            float maxRotZ = 180;
            RigidBody2D.transform.eulerAngles = Vector3.forward * StaticRandom.NextFloat(-maxRotZ, maxRotZ);

            RigidBody2D.drag = DefaultDrag;
            BeforePauseVelocity = Vector2.zero;
            BeforePauseAngularVelocity = 0;
            // With SplitScale and the target both at 1, this marks the split scale as not
            // completed. The next fixed step then writes transform scale 1, and Approximately ends
            // it at once, which undoes any split shrink left from earlier use.
            SetSplitState(false);

            JellyVfxController.OnReset();
            JellySpringController.Reset();
            MariachiController.OnReset();
            RocketController.OnReset();
            // FixedUpdateShrink turns the merge effect off when a shrink ends, so it is turned
            // back on here.
            JellyVfxController.SetMergeVfxEnabled(true);

            // ShrinkPog and OnPogDissapear disable these colliders, so a reused pog needs them
            // back.
            TouchCollider.enabled = true;
            ObjectTrigger.enabled = true;
        }

        /// <summary>
        /// Pauses the child controllers and freezes the body through SetSimulating(false).
        /// </summary>
        public override void SetPaused(bool paused)
        {
            base.SetPaused(paused);
            MariachiController.SetPaused(paused);
            RocketController.SetPaused(paused);
            JellyVfxController.SetPaused(paused);
            SetSimulating(!paused);
        }

        /// <summary>
        /// Freezing saves the current velocities and then zeroes them, and resuming writes the
        /// saved ones back. Calls should therefore alternate: a second false in a row would save
        /// the already-zeroed velocity.
        /// </summary>
        public void SetSimulating(bool simulating)
        {
            // Ice pogs keep their wobble off; SetIceLevel turns it on only at ice level 0.
            if (!IsIce)
                ToggleWobbleVFX(simulating);

            if (!simulating)
            {
                BeforePauseVelocity = RigidBody2D.velocity;
                BeforePauseAngularVelocity = RigidBody2D.angularVelocity;
                RigidBody2D.velocity = Vector2.zero;
                RigidBody2D.angularVelocity = 0;
            }
            else
            {
                RigidBody2D.velocity = BeforePauseVelocity;
                RigidBody2D.angularVelocity = BeforePauseAngularVelocity;
            }
        }

        /// <summary>
        /// Per-frame effect updates run whether or not the game is paused.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            JellyVfxController.CustomUpdate();
            MariachiController.CustomUpdate();
            RocketController.CustomUpdate();

            if (Paused)
                return;
        }

        /// <summary>
        /// The shrink step runs before the split step because the split animation waits for
        /// ShrinkCompleted.
        /// </summary>
        protected override void OnFixedUpdate()
        {
            base.OnFixedUpdate();

            if (Paused)
                return;

            MariachiController.CustomFixedUpdate();
            RocketController.CustomFixedUpdate();

            FixedUpdateShrink();
            FixedUpdateSplit();
            FixedUpdateTouchScale();
            FixedUpdateRotateUpright();
            FixedUpdateCollisions();
        }

        /// <summary>
        /// Restarts the touch pulse from time 0 even if one is already playing.
        /// </summary>
        public void OnTouch()
        {
            TouchAnimationTime = 0;
            TouchAnimationCompleted = false;
        }

        /// <summary>
        /// Turns off the spring and effect components and sets refraction to 0, or turns them back
        /// on and restores the refraction read at initialize.
        /// </summary>
        private void ToggleWobbleVFX(bool active)
        {
            JellySpringController.enabled = active;
            JellyVfxController.enabled = active;
            JellyRenderer.material.SetFloat(RefractionAmountId, (active) ? InitRefractionAmount : 0);
        }

        /// <summary>
        /// Trigger contacts pass only for two non-ice pogs of the same type, or for a non-ice pog
        /// meeting a pickup. Solid contacts pass for any non-pog, and for two pogs of different
        /// types or where either is ice. So two non-ice pogs of type A meet only through triggers
        /// and pass through each other physically, while an ice pog of type A and a non-ice pog of
        /// type A bump solidly.
        /// </summary>
        protected override bool CanHandleCollision(GameObject other, bool trigger)
        {
            if (trigger)
            {
                if (tag == Tags.Pog && other.tag == Tags.Pog)
                {
                    PogController otherPog = GameController.PogsPool.GetController(other) as PogController;
                    return !IsIce && !otherPog.IsIce && CurrentPogType == otherPog.CurrentPogType;
                }

                if (Tags.IsPickup(other.tag) && !IsIce)
                    return true;

                return false;
            }

            // SOLID COLLISION
            if (tag == Tags.Pog && other.tag == Tags.Pog)
            {
                PogController otherPog = GameController.PogsPool.GetController(other) as PogController;
                return CurrentPogType != otherPog.CurrentPogType || IsIce || otherPog.IsIce;
            }

            return true;
        }

        /// <summary>
        /// Every enter starts a glow scaled by speed, so speed 2 gives 11, and a spring impact on
        /// this pog. It then sends the contact by tag: pickups go to their own pool and handler,
        /// other pogs are ordered by speed, and walls play a sound. A pickup tag with no branch
        /// throws.
        /// </summary>
        protected override void HandleCollisionEnter(GameObject otherGO, Rigidbody2D otherRigidBody)
        {
            base.HandleCollisionEnter(otherGO, otherRigidBody);
            JellyVfxController.StartGlowVfx(RigidBody2D.velocity.magnitude * 5.5f);
            JellySpringController.SetImpactFactor(1.3f, 0.5f);

            // Pickup Collision
            if (Tags.IsPickup(otherGO.tag) && !IsIce)
            {
                if (otherGO.tag == Tags.PickupSplitter)
                {
                    GameController.OnPickupCollision(this, PickupsSplitterPool.GetController(otherGO) as PickupController);
                }
                else if (otherGO.tag == Tags.PickupMariachi)
                {
                    GameController.OnPickupCollision(this, GameController.PickupsMariachiPool.GetController(otherGO) as PickupController);
                }
                else if (otherGO.tag == Tags.PickupOil)
                {
                    GameController.OnPickupCollision(this, GameController.PickupsOilPool.GetController(otherGO) as PickupController);
                    OilController.Activate();
                    GameController.Instance.SoundController.PlayOilHit(RigidBody2D.velocity.magnitude);
                }
                else if (otherGO.tag == Tags.PickupRocket)
                {
                    GameController.OnPickupCollision(this, GameController.PickupsRocketPool.GetController(otherGO) as PickupController);
                    RocketController.Activate();
                    GameController.Instance.SoundController.PlayHitChilli();
                }
                else
                {
                    throw new System.ArgumentException("Tag not defined in Tags class!", otherGO.tag);
                }

            }
            // Pog Collision
            else if (otherGO.tag == Tags.Pog)
            {
                PogController otherPogController = GameController.PogsPool.GetController(otherGO) as PogController;
                otherPogController.JellySpringController.SetImpactFactor(1.3f, 0.5f);
                // Squared magnitudes keep the same ordering without a square root. On equal speeds
                // isFaster is false, so the other pog is passed first.
                bool isFaster = RigidBody2D.velocity.sqrMagnitude > otherRigidBody.velocity.sqrMagnitude;

                if (isFaster)
                    GameController.OnPogsCollideEnter(this, otherPogController);
                else
                    GameController.OnPogsCollideEnter(otherPogController, this);
            }
            // Wall Collision
            else if (otherGO.tag == Tags.Wall)
            {
                SoundController.PlayCollidePogWall(RigidBody2D.velocity.magnitude);
            }
        }

        /// <summary>
        /// Of the pickups, only oil has an exit effect. Pog exits use the same faster-first
        /// ordering as enters.
        /// </summary>
        protected override void HandleCollisionExit(GameObject otherGO, Rigidbody2D otherRigidBody)
        {
            base.HandleCollisionExit(otherGO, otherRigidBody);

            // Pickup Collision
            if (Tags.IsPickup(otherGO.tag))
            {
                if (otherGO.tag == Tags.PickupOil)
                {
                    OilController.Deactivate();
                }
            }
            // Pog Collision
            else if (otherGO.tag == Tags.Pog)
            {
                PogController otherPogController = GameController.PogsPool.GetController(otherGO) as PogController;
                bool isFaster = RigidBody2D.velocity.sqrMagnitude > otherRigidBody.velocity.sqrMagnitude;

                if (isFaster)
                    GameController.OnPogsCollideExit(this, otherPogController);
                else
                    GameController.OnPogsCollideExit(otherPogController, this);
            }
        }
        /// <summary>
        /// Without its trigger, an ice pog gets no merge or pickup trigger contacts; its solid
        /// collider keeps working.
        /// </summary>
        protected override void OnToggleIce(bool toIce)
        {
            ObjectTrigger.enabled = !toIce;
        }

        /// <summary>
        /// The direction is normalized, so only 'force' sets the strength. Clearing AllStill
        /// restarts the stillness check, and a split pog loses its split state once shot.
        /// </summary>
        public void ShootPog(Vector2 dir, float force, bool shotByPlayer = true)
        {
            // set drag
            if (!OilController.IsOnOil)
                RigidBody2D.drag = DefaultDrag;

            // add force
            RigidBody2D.AddForce(dir.normalized * force);
            PegShotByPlayer = shotByPlayer;

            // trigger the detection 
            GameController.AllStill = false;

            if (IsSplitted)
                SetSplitState(false);
        }

        /// <summary>
        /// Turns off every collider so the pog no longer touches anything, and scales velocity by
        /// FinalMergeVelocityFactor (0.5 by default halves it). It hands the pog to the pool's
        /// despawn right away, and FixedUpdateShrink then moves it onto mergeTarget.
        /// </summary>
        public void ShrinkPog(Transform mergeTarget)
        {
            ObjectCollider.enabled = false;
            ObjectTrigger.enabled = false;
            TouchCollider.enabled = false;
            ShrinkCompleted = false;
            ShrinkTime = 0f;
            RigidBody2D.velocity = RigidBody2D.velocity * FinalMergeVelocityFactor;
            MergeTarget = mergeTarget;
            GameController.PogsPool.DespawnItem(this, true);
            JellyVfxController.StartGlowVfx(255);
        }

        /// <summary>
        /// Starts the split pop animation and enters split state, which eases the whole pog toward
        /// SplitScaleFactor.
        /// </summary>
        public void OnSplitPog()
        {
            SplitAnimationCompleted = false;
            SplitAnimationTime = 0f;
            SetSplitState(true);
        }

        /// <summary>
        /// Turns off all three colliders and despawns through the pool's untimed overload.
        /// </summary>
        public void OnPogDissapear()
        {
            ObjectCollider.enabled = false;
            ObjectTrigger.enabled = false;
            TouchCollider.enabled = false;
            GameController.PogsPool.DespawnItem(this, false);
        }

        /// <summary>
        /// Timed despawn, reached at the end of a shrink with 1.5. It also ends the mariachi state,
        /// and if this pog is the mariachi master it stops that state game-wide.
        /// </summary>
        public void OnPogDissapear(float time)
        {
            ObjectCollider.enabled = false;
            ObjectTrigger.enabled = false;
            GameController.PogsPool.DespawnItem(this, time);
            MariachiController.SetMariachiState(false);

            if (MariachiController.IsMaster)
                GameController.StopMariachiState();
        }

        public void ToggleDebug(bool active)
        {
            
        }

        /// <summary>
        /// Does nothing when the type is unchanged. Otherwise it recolors the pog by looking up the
        /// type's gradient offset in the levels controller map.
        /// </summary>
        public void SetPogType(PogType pogType)
        {
            if (pogType != CurrentPogType)
            {
                HasChanged = true;
                CurrentPogType = pogType;

                // get the proper gradient offset for the shader
                var offset = GameController.LevelsController.PogTypeGradientOffsetMap[pogType];
                SetPogColor(offset);
            }
        }

        public void SetPogColor(float gradientOffset)
        {
            Renderer.material.SetFloat(GradientOffsetID, gradientOffset);
        }

        /// <summary>
        /// Wobble effects stay on only while the requested ice level is 0.
        /// </summary>
        public override void SetIceLevel(int iceLevel)
        {
            base.SetIceLevel(iceLevel);
            if (IceLevel != iceLevel)
                HasChanged = true;

            ToggleWobbleVFX(iceLevel == 0);
        }

        /// <summary>
        /// Called by PogsPool.IsAllPogsStill for pogs that have stopped away from splitters; it
        /// ends split state and restores default drag unless the pog is on oil.
        /// </summary>
        public void OnStill()
        {
            if (IsSplitted)
                SetSplitState(false);

            if (!OilController.IsOnOil)
                RigidBody2D.drag = DefaultDrag;
        }

        #region Splitter utility methods ---------------------------------------
        /// <summary>
        /// Each call restarts the split scale easing toward 0.7 by default when active, or 1 when
        /// not. Collision ignoring covers only the splitters spawned at the time of the call.
        /// </summary>
        public void SetSplitState(bool active)
        {
            IsSplitted = active;
            SplitterStateGraphics.SetActive(active);
            SetIgnoreSplitterCollision(active);
            SplitTargetScale = (active) ? SplitScaleFactor : 1f;
            SplitScaleCompleted = false;
        }

        public void SetIgnoreSplitterCollision(bool ignore)
        {
            for (int i = 0; i < PickupsSplitterPool.SpawnedItems.Count; i++)
            {
                PickupSplitterController item = PickupsSplitterPool.SpawnedItems[i] as PickupSplitterController;
                Physics2D.IgnoreCollision(ObjectCollider, item.ObjectCollider, ignore);
            }
        }

        #endregion

        #region Spamming utility methods
        /// <summary>
        /// When ignore is true, this pog passes through pogs of other types. Pairs of the same type
        /// always get their collision turned back on, because ignore &amp;&amp; !sameType is false
        /// for them.
        /// </summary>
        public void SetIgnoreCollisionToOtherTypePogs(bool ignore)
        {
            foreach (var item in GameController.PogsPool.SpawnedItems)
            {
                bool sameType = (item as PogController).CurrentPogType == CurrentPogType;
                Physics2D.IgnoreCollision((item as PogController).ObjectCollider, ObjectCollider, ignore && !sameType);
            }
        }

        /// <summary>
        /// Puts spawned pogs of pogType on RenderQueueAbove and all others on RenderQueue;
        /// renderAbove false puts every pog on RenderQueue.
        /// </summary>
        public static void RenderTypeAboveOtherTypes(bool renderAbove, PogType pogType)
        {
            foreach (var item in GameController.PogsPool.SpawnedItems)
            {
                bool sameType = (item as PogController).CurrentPogType == pogType;
                (item as PogController).Renderer.material.renderQueue = (sameType && renderAbove) ? 
                    RenderQueueAbove : RenderQueue;
            }
        }

        public static void RenderAllOnSameQueue(int renderQueue)
        {
            foreach (var item in GameController.PogsPool.SpawnedItems)
            {
                (item as PogController).Renderer.material.renderQueue = renderQueue;
            }
        }
        #endregion

        #region Upright utility methods ---------------------------------------
        /// <summary>
        /// Aims the pog's local down at the point. A point straight below gives atan2 = -90
        /// degrees, plus 90 = 0, so the pog is upright. The rotation eases by Time.deltaTime times
        /// the rotation speed, and Unity returns the fixed step for deltaTime inside fixed updates.
        /// </summary>
        public void RotateTowardsPoint(Vector3 point)
        {
            Vector2 position = transform.position;
            Vector2 target = point;
            Vector2 toward = target - position;
            float angle = Mathf.Atan2(toward.y, toward.x) * Mathf.Rad2Deg + 90;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * GameController.PogRotationSpeed);
        }

        /// <summary>
        /// Starts the upright turn. With speed 0.1 and a 0.02 s fixed step, time grows 0.002 per
        /// step, so it turns for about 500 steps, about 10 s.
        /// </summary>
        public void RotateUpright()
        {
            RotateUprightCompleted = false;
            RotateUprightTime = 0f;
        }
        #endregion

        #region Fixed Update Shrink, Split, Rotation, Scale Animations ---------
        /// <summary>
        /// The time grows before the curve is read, so the last step reads past 1. With speed 2 and
        /// a 0.02 s step it grows 0.04 per step and passes 1 after 26 steps, about 0.5 s. The
        /// position lerps toward the target by the time value itself, so it closes in faster near
        /// the end. Once past 1 the merge effect stops and the timed despawn starts.
        /// </summary>
        private void FixedUpdateShrink()
        {
            if (!ShrinkCompleted)
            {
                if (ShrinkTime <= 1f)
                {
                    ShrinkTime += Time.fixedDeltaTime * ShrinkAnimationSpeed;

                    var lerp = shrinkAnimationCurve.Evaluate(ShrinkTime);
                    PogGraphicsTransform.localScale = Vector3.one * lerp;
                    transform.position = Vector2.Lerp(transform.position, MergeTarget.transform.position, ShrinkTime);
                    if (MariachiController.IsActive)
                        MariachiController.MariachiCostume.transform.localScale = Vector3.one * lerp;
                }
                else
                {
                    JellyVfxController.SetMergeVfxEnabled(false);
                    ShrinkCompleted = true;
                    OnPogDissapear(1.5f);
                }
            }
        }

        /// <summary>
        /// The split pop waits for any running shrink to finish. The split scale eases by a fixed
        /// fraction each step: from 1 toward 0.7 with 0.04 per step, the first step gives 1 + (0.7
        /// - 1) * 0.04 = 0.988.
        /// </summary>
        private void FixedUpdateSplit()
        {
            if (ShrinkCompleted && !SplitAnimationCompleted)
            {
                if (SplitAnimationTime <= 1f)
                {
                    SplitAnimationTime += Time.fixedDeltaTime * SplitAnimationSpeed;

                    var lerp = SplitAnimationCurve.Evaluate(SplitAnimationTime);
                    PogGraphicsTransform.localScale = Vector3.one * lerp;
                }
                else
                {
                    SplitAnimationCompleted = true;
                }
            }


            if (!SplitScaleCompleted)
            {
                SplitScale = Mathf.Lerp(SplitScale, SplitTargetScale, Time.fixedDeltaTime * SplitScaleSpeed);
                // NOTE: this is a bit too insisting but it works
                SplitScaleCompleted = Mathf.Approximately(SplitScale, SplitTargetScale);

                transform.localScale = Vector3.one * SplitScale;
            }
        }

        /// <summary>
        /// Pulses the graphics scale between MinTouchScale and MaxTouchScale (1 to 1.1 by default)
        /// along the curve. It writes the same scale as the split pop and runs after it, so its
        /// value wins when both are active.
        /// </summary>
        private void FixedUpdateTouchScale()
        {
            if (!TouchAnimationCompleted)
            {
                if (TouchAnimationTime <= 1f)
                {
                    TouchAnimationTime += Time.fixedDeltaTime * TouchAnimationSpeed;

                    var lerp = Mathf.Lerp(MinTouchScale, MaxTouchScale, TouchAnimationCurve.Evaluate(TouchAnimationTime));
                    PogGraphicsTransform.localScale = Vector3.one * lerp;
                }
                else
                {
                    TouchAnimationCompleted = true;
                }
            }
        }

        private void FixedUpdateRotateUpright()
        {
            if (!RotateUprightCompleted)
            {
                if (RotateUprightTime <= 1f)
                {
                    RotateUprightTime += Time.fixedDeltaTime * RotateUprightSpeed;
                    RotateTowardsPoint(transform.position + Vector3.down);
                }
                else
                {
                    RotateUprightCompleted = true;
                }
            }
        }
        #endregion

        #region Fixed Update Other -------------------------------------------
        /// <summary>
        /// A split pog slower than MinSplittingPogVelocity is pushed away from every splitter whose
        /// reach it is inside. The push grows with the overlap: with radii 0.5 and 0.5 and factor
        /// 1.5 the reach is 1.5, so a distance of 1 gives a push of 0.5 times SplitterRepelForce. A
        /// pog exactly on a splitter's centre gets a zero direction and no push.
        /// </summary>
        private void FixedUpdateCollisions()
        {
            // if pog is in spawn animation, skip
            if (!ShrinkCompleted)
                return;

            // fixed update repel if splitted
            if (IsSplitted)
            {

                // Squared values are compared, so the speed threshold is squared as well.
                bool isImmune = RigidBody2D.velocity.sqrMagnitude < Mathf.Pow(GameController.MinSplittingPogVelocity, 2);
                if (isImmune)
                {
                    for (int i = 0; i < PickupsSplitterPool.SpawnedItems.Count; i++)
                    {
                        PickupSplitterController splitter = PickupsSplitterPool.SpawnedItems[i] as PickupSplitterController;
                        Vector2 dirColl = transform.position - splitter.transform.position;
                        float repelFactor = GameController.SplitterRepelRadiusFactor;
                        float centerDist = dirColl.magnitude;
                        float totalRadius = (GameController.PogRadius + GameController.PickupRadius) * repelFactor;

                        if (centerDist <= totalRadius)
                        {
                            Vector2 dirCollNorm = dirColl.normalized;
                            Vector2 forceDir = dirCollNorm * (totalRadius - centerDist);

                            RigidBody2D.drag = OilController.IsOnOil ? OilController.OilDrag : DefaultDrag;
                            RigidBody2D.AddForce(forceDir * GameController.SplitterRepelForce);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses half the repel reach; with the numbers above, a pog within 0.75 of any splitter's
        /// centre counts as too close.
        /// </summary>
        public bool IsTooCloseOfAnySplitter()
        {
            for (int i = 0; i < PickupsSplitterPool.SpawnedItems.Count; i++)
            {
                PickupSplitterController splitter = PickupsSplitterPool.SpawnedItems[i] as PickupSplitterController;
                Vector2 dirColl = transform.position - splitter.transform.position;
                float repelFactor = GameController.SplitterRepelRadiusFactor;
                float centerDist = dirColl.magnitude;
                float totalRadius = (GameController.PogRadius + GameController.PickupRadius) * repelFactor * 0.5f;

                if (centerDist <= totalRadius)
                    return true;
            }

            return false;
        }

        #endregion
    }


    /// <summary>
    /// Holds up to 30 pogs and resets the shared Id counter at initialize.
    /// </summary>
    public class PogsPool : MiniGamePool
    {
        /// <summary>
        /// One set reused by GetAllOfType to avoid allocating on each call.
        /// </summary>
        private HashSet<PogController> SameTypePogs;
        public override string Tag => GetType().Name;

        protected override int PoolSize => 30;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            SameTypePogs = new HashSet<PogController>();
            PogController.Count = 0;
        }

        public override void OnReset()
        {
            // Turns pog-wall collisions back on before the base reset.
            SetIgnoreWallsCollision(false);
            base.OnReset();
        }

        #region spawning
        public PogController SpawnPog(PogType pogType)
        {
            var item = base.SpawnItem() as PogController;
            item.SetPogType(pogType);

            // populate the spawn data
            item.SpawnData = new PogSpawnData();
            item.SpawnData.Type = pogType;
            item.SpawnData.ItemRef = item;
            return item;
        }

        public PogController SpawnPogAtPosition(PogType pogType, Vector2 position)
        {
            var item = SpawnPog(pogType);
            item.transform.position = position;

            // populate the spawn data position
            item.SpawnData.Position = position;
            return item;
        }

        public int NrSpawnedTypes(PogType type)
        {
            int count = 0;
            foreach (var item in SpawnedItems)
            {
                if ((item as PogController).CurrentPogType == type)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Returns the same shared set every time, and the next call clears it, so a caller that
        /// keeps the result across calls must copy it.
        /// </summary>
        public HashSet<PogController> GetAllOfType(PogType type)
        {
            SameTypePogs.Clear();

            for (int i = 0; i < SpawnedItems.Count; i++)
            {
                PogController pogController = SpawnedItems[i] as PogController;

                if (pogController.CurrentPogType == type)
                    SameTypePogs.Add(pogController);
            }

            return SameTypePogs;
        }
        #endregion

        /// <summary>
        /// Returns true only when no spawned pog is moving, which includes an empty pool. Moving
        /// pogs away from splitters get extra drag, and resting pogs away from splitters get
        /// OnStill; a resting pog near a splitter gets neither.
        /// </summary>
        public bool IsAllPogsStill()
        {
            bool allStill = true;
            for (int i = 0; i < SpawnedItems.Count; i++)
            {
                PogController pog = SpawnedItems[i] as PogController;
                bool tooClose = pog.IsTooCloseOfAnySplitter();

                if (pog.IsMoving)
                {
                    if(!tooClose)
                        IncreaseDrag(pog);

                    allStill = false;
                }
                else if (!tooClose)
                {
                    pog.OnStill();
                }
            }

            return allStill;
        }

        /// <summary>
        /// Skips pogs on oil or still shrinking. Below the slowdown speed the drag is multiplied on
        /// every call, so it compounds: with a factor of 2 it doubles each check.
        /// </summary>
        private void IncreaseDrag(PogController pog)
        {
            if (pog.OilController.IsOnOil)
                return;
            
            bool lowSpeed = pog.RigidBody2D.velocity.sqrMagnitude < Mathf.Pow
                (GameController.Instance.PogSlowdownSpeedThreshold, 2);

            if (pog.ShrinkCompleted && lowSpeed)
            {
                pog.RigidBody2D.drag = pog.RigidBody2D.drag * GameController.Instance.SlowdownDragFactor;
            }
        }

        public void ToggleDebug(bool active)
        {
            foreach (var item in SpawnedItems)
            {
                (item as PogController).ToggleDebug(active);
            }
        }

        /// <summary>
        /// Changes the global collision matrix for the Pog and Wall layers, so it affects every
        /// object on those layers.
        /// </summary>
        public void SetIgnoreWallsCollision(bool ignore)
        {
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(Layers.Pog), LayerMask.NameToLayer(Layers.Wall), ignore);
        }
    }

    [System.Serializable]
    public class PogTypeObject
    {
        public PogType Type;
        public float GradientOffset;
        /// <summary>
        /// Counts every value that Enum.GetValues returns for PogType.
        /// </summary>
        public static int NumOfTypes => System.Enum.GetValues(typeof(PogType)).Length;

        /// <summary>
        /// Indexes the values in Enum.GetValues order, which is sorted by underlying value; an id
        /// outside that range throws IndexOutOfRangeException.
        /// </summary>
        public static PogType GetPogTypeById(int id)
        {
            System.Array values = System.Enum.GetValues(typeof(PogType));
            return (PogType)values.GetValue(id);
        }
    }

}
