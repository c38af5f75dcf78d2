/*
 * Plays a looping hand demo during the tutorial levels. Once pogs have spawned and everything is
 * still, a state machine waits, shows an open hand behind the first spawned pog, and switches to a
 * pressed hand. It then drags the hand away from the second pog along a curve, moving the
 * indicator, the pog's rotation and its jelly stretch as a real drag would, then resets and starts
 * over. Toggling the hand, pausing or resetting puts the machine back to Start. The class also
 * tracks the current tutorial level and marks the tutorial completed after the last one.
 */
using System;
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide {
    /// <summary>
    /// Serializable so entries can be stored in the TutorialLevels array of the levels config.
    /// </summary>
    [Serializable]
    public class TutorialLevel {
        [SerializeField] public Vector2[] SpawnPresets;
        [SerializeField] public int[] PogTypes;
        [SerializeField] public bool IgnoreMoves;
    }

    public class TutorialController : MiniGameObject {
        /// <summary>
        /// Each action state runs for a single frame and moves on to its delay state. The delay
        /// state accumulates RunningTime until its duration passes, and Finish loops back to Start.
        /// </summary>
        private enum States {
            Start,
            StartDelay,
            Hand,
            HandDelay,
            HandPressed,
            HandPressedDelay,
            HandDragInit,
            HandDraging,
            Release,
            Finish
        }

        /// <summary>
        /// A high render queue value for the hand materials, so they draw after materials with
        /// lower queues.
        /// </summary>
        const int HandRenderQueue = 30000;
        [Header("Prefabs")]
        [SerializeField] GameObject TutorialHandPrefab = null;
        [SerializeField] GameObject TutorialHandPressedPrefab = null;
        [SerializeField] GameObject HandHolder = null;

        [Header("Settings")]
        [SerializeField] Vector3 TouchOffset = Vector3.zero;
        [SerializeField] Vector3 HandOffset = Vector3.zero;
        [SerializeField] AnimationCurve PullCurve = null;

        [Header("Delay Settings")]
        [SerializeField] float StartDelay = 1f;
        [SerializeField] float HandDuration = 1f;
        [SerializeField] float HandPressedDuration = 1f;
        [SerializeField] float HandDragDuration = 2f;
        [SerializeField] float HandScaleFactor = 1.5f;


        GameObject TutorialHand;
        GameObject TutorialHandPressed;

        States CurrentState = States.Start;
        float RunningTime = 0;
        Vector3 InitDragPos;
        Vector3 TargetDragPos;
        PogController PressedPog;
        PogController TargetPog;
        Vector3 VectorToTargetPog;
        IndicatorController Indicator;
        /// <summary>
        /// Cleared while the hand is toggled off or the game is paused, which holds the state
        /// machine still in OnUpdate.
        /// </summary>
        bool Active = true;

        public int CurrentTutorialLevel { get; private set; }
        public bool TutorialCompleted { get { return GameController.Instance.PlayerController.TutorialCompleted; } }

        protected override void OnInitialize() {
            Indicator = GameController.Instance.IndicatorController;

            TutorialHandInit();

            OnReset();
        }

        public void RetryTutorial() {
            GameController.Instance.ResetLevel();
        }

        public override void OnReset() {
            ToggleTutorialHand(false);
            Active = true;

            RunningTime = 0;

            // A reset restarts the tutorial from its first level.
            CurrentTutorialLevel = 0;
        }

        public override void SetPaused(bool paused)
        {
            base.SetPaused(paused);

            // Pausing hides the hand, and resuming restarts the demo from Start, unless the
            // tutorial is already completed.
            ToggleTutorialHand(!paused);
        }

        /// <summary>
        /// Example: with three tutorial levels, the third call brings the counter to 3. That marks
        /// the tutorial completed and sets SuppressLevelUp.
        /// </summary>
        public void LevelDone() {
            CurrentTutorialLevel += 1;
            if (CurrentTutorialLevel >= GetTutorialLevels().Length) {
                GameController.Instance.PlayerController.SetTutorialCompleted(true);
                GameController.Instance.LevelsController.SuppressLevelUp = true;
            }
        }

        /// <summary>
        /// Returns null once every tutorial level is done, so callers must handle null.
        /// </summary>
        public TutorialLevel GetCurrentTutorialLevel() {
            if (CurrentTutorialLevel < GetTutorialLevels().Length) {
                return GetTutorialLevels()[CurrentTutorialLevel];
            } else {
                return null;
            }
        }

        public TutorialLevel[] GetTutorialLevels() {
            return GameController.Instance.LevelsController.LevelsConfig.TutorialLevels;
        }

        /// <summary>
        /// Both hand variants are created once and parented to HandHolder, so moving or rotating
        /// the holder moves whichever one is visible. Both start hidden, and the holder's scale
        /// then enlarges them by HandScaleFactor. Reading renderer.material gives each hand its own
        /// material instance, so the queue change leaves shared materials alone.
        /// </summary>
        private void TutorialHandInit() {
            float angle = 0;

            TutorialHand = Instantiate(TutorialHandPrefab);
            Renderer renderer = TutorialHand.GetComponent<Renderer>();
            if (renderer && renderer.material) { renderer.material.renderQueue = HandRenderQueue; }
            TutorialHand.transform.parent = HandHolder.transform;
            TutorialHand.transform.localPosition = HandOffset;
            TutorialHand.transform.localScale = Vector3.one;
            TutorialHand.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            TutorialHandPressed = Instantiate(TutorialHandPressedPrefab);
            renderer = TutorialHandPressed.GetComponent<Renderer>();
            if (renderer && renderer.material) { renderer.material.renderQueue = HandRenderQueue; }
            TutorialHandPressed.transform.parent = HandHolder.transform;
            TutorialHandPressed.transform.localPosition = HandOffset;
            TutorialHandPressed.transform.localScale = Vector3.one;
			TutorialHandPressed.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // The pressed hand's first child may carry a renderer of its own, which gets the same
            // queue.
            if (TutorialHandPressed.transform.childCount > 0) {
                renderer = TutorialHandPressed.transform.GetChild(0).GetComponent<Renderer>();
                if (renderer && renderer.material) { renderer.material.renderQueue = HandRenderQueue; }
            }

            TutorialHand.SetActive(false);
            TutorialHandPressed.SetActive(false);

            HandHolder.transform.localScale = Vector3.one * HandScaleFactor;
        }

        public void ToggleTutorialHand(bool active) {
            // Once the tutorial is completed, this returns without changing the hand, the
            // indicator or the state.
            if (TutorialCompleted)
            {
                return;
            }
            
            // Any toggle restarts the demo from the beginning.
            CurrentState = States.Start;
            Active = active;

            if (!active) {
                TutorialHand.SetActive(false);
                TutorialHandPressed.SetActive(false);
                Indicator.gameObject.SetActive(false);
                // Hiding mid-drag relaxes the demo pog's jelly to rest and turns off the spring
                // direction it was given.
                if (PressedPog != null) {
                    PressedPog.JellyVfxController.SetJellyStrech(PressedPog.transform.position);
                    PressedPog.JellyVfxController.JellySpringController.SetCustomDirectionAndSpeedEnabled(false);
                }
            }
        }

        protected override void OnUpdate() {

            // The demo advances only while it is active and unpaused, at least one pog has
            // spawned, and nothing is moving. A moving pog holds the demo in its current state.
            if (Paused || !Active || GameController.Instance.PogsPool.NrSpawnedItems == 0 || !GameController.Instance.AllStill)
            {
                return;
            }

            if (GameController.Instance.PlayerController.TutorialCompleted) {
                return;
            }

            switch (CurrentState) {
                case States.Start:
                    RunningTime = 0;
                    CurrentState = States.StartDelay;
                    break;

                case States.StartDelay:
                    RunningTime += Time.deltaTime;
                    if (RunningTime >= StartDelay) {
                        CurrentState = States.Hand;
                    }
                    break;

                case States.Hand:
                    HandLogic();
                    RunningTime = 0;
                    CurrentState = States.HandDelay;
                    break;

                case States.HandDelay:
                RunningTime += Time.deltaTime;
                    if (RunningTime >= HandDuration) {
                        CurrentState = States.HandPressed;
                    }
                    break;

                case States.HandPressed:
                    HandPressedLogic();
                    RunningTime = 0;
                    CurrentState = States.HandPressedDelay;
                    break;

                case States.HandPressedDelay:
                    RunningTime += Time.deltaTime;
                    if (RunningTime >= HandPressedDuration) {
                        CurrentState = States.HandDragInit;
                    }
                    break;

                case States.HandDragInit:
                    HandDragInitLogic();
                    RunningTime = 0;
                    CurrentState = States.HandDraging;
                    break;

                case States.HandDraging:
                    HandDragLogic();
                    RunningTime += Time.deltaTime;
                    if (RunningTime >= HandDragDuration) {
                        CurrentState = States.Finish;
                    }
                    break;

                case States.Finish:
                    Finish();
                    CurrentState = States.Start;
                    break;
            }
            // The hands' local offset is reapplied on every frame in which the machine runs.
            TutorialHand.transform.localPosition = HandOffset;
            TutorialHandPressed.transform.localPosition = HandOffset;
        }

        /// <summary>
        /// Uses the first two spawned pogs as the one pulled and the target, so at least two must
        /// be spawned.
        /// </summary>
        void HandLogic() {

            PressedPog = GameController.Instance.PogsPool.SpawnedItems[0] as PogController;
            TargetPog = GameController.Instance.PogsPool.SpawnedItems[1] as PogController;

            TutorialHand.SetActive(true);
            TutorialHandPressed.SetActive(false);
            VectorToTargetPog = (TargetPog.transform.position - PressedPog.transform.position).normalized;
            // Subtracting 180 degrees from the direction toward the target turns the hand to face
            // away from it. Example: a target directly to the right gives atan2 0, so the holder
            // is rotated by -180 degrees.
            float angle = Mathf.Atan2(VectorToTargetPog.y, VectorToTargetPog.x) * Mathf.Rad2Deg - 180;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            HandHolder.transform.rotation = rotation;
            // The drag starts 0.1 units behind the pog, on the side away from the target.
            InitDragPos = PressedPog.transform.position - VectorToTargetPog * 0.1f;
            HandHolder.transform.position = InitDragPos;
        }

        void HandPressedLogic() {
            TutorialHand.SetActive(false);
            TutorialHandPressed.SetActive(true);
        }

        void HandDragInitLogic() {
            // The drag ends MaxLaunchDistance behind the pog, on the side opposite the target.
            TargetDragPos = PressedPog.transform.position - VectorToTargetPog * GameController.Instance.MaxLaunchDistance;
            Indicator.transform.position = PressedPog.transform.position;
            PressedPog.JellyVfxController.JellySpringController.SetCustomDirectionAndSpeedEnabled(true);
            GameController.Instance.CameraController.SetCameraOffset(PressedPog.transform.position);
        }

        /// <summary>
        /// Percent runs from 0 to 1 over HandDragDuration, and PullCurve shapes it into how far the
        /// hand is between the start and end points. Halfway through a 2 s drag, for example,
        /// PullCurve(0.5) sets that fraction. The indicator, the pog's rotation, its jelly and the
        /// camera offset follow the hand as they would follow a finger.
        /// </summary>
        void HandDragLogic() {
            float percent = (RunningTime / HandDragDuration);
            HandHolder.transform.position = Vector3.Lerp(InitDragPos, TargetDragPos, PullCurve.Evaluate(percent));
            float launchDis;
            Indicator.RotateTowardsPoint(HandHolder.transform.position, out launchDis);
            PressedPog.RotateTowardsPoint(HandHolder.transform.position);
            PressedPog.JellyVfxController.SetJellyStrech(HandHolder.transform.position);
            GameController.Instance.CameraController.SetCameraOffset(PressedPog.transform.position);
        }

        /// <summary>
        /// Brings back the open hand, hides the indicator, relaxes the pog and resets the camera
        /// offset, so the next loop starts from rest.
        /// </summary>
        void Finish() {
            TutorialHand.SetActive(true);
            TutorialHandPressed.SetActive(false);

            Indicator.gameObject.SetActive(false);
            PressedPog.JellyVfxController.SetJellyStrech(PressedPog.transform.position);
            PressedPog.JellyVfxController.JellySpringController.SetCustomDirectionAndSpeedEnabled(false);
            GameController.Instance.CameraController.ResetCameraOffset();
        }
    }
}
