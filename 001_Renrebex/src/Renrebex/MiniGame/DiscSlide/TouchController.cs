/*
 * Turns touch input into pog aiming and launching. When a touch begins, it picks the closest
 * selectable pog under the finger. While the touch lasts, it turns the indicator, the pog and its
 * jelly stretch toward the finger. On release, it asks the game controller to launch if the drag
 * was long enough. Input is ignored while paused and swallowed once no moves remain. The selected
 * pog is held in PressedPogController, which TouchActive, SetPaused and reset clear.
 */
using UnityEngine;
using Renrebex.MiniGameTemplate.Input.Touch;

namespace Renrebex.MiniGame.DiscSlide {
    public class TouchController : MiniGameObject {
        [SerializeField] Camera Camera = null;
        [SerializeField] IndicatorController Indicator = null;

        public PogController PressedPogController { get; private set; }

        /// <summary>
        /// World position of the current touch, converted through the main camera in HandleTouch.
        /// </summary>
        Vector3 MousePosition;
        bool TouchEnabled {
            get {
                return GameController.Instance.PlayerController.MovesLeft > 0;
            }
        }
        /// <summary>
        /// Drag length that the indicator reported for the last processed touch. It is compared
        /// with MinLaunchDistance on release.
        /// </summary>
        float LaunchDis;
        /// <summary>
        /// Returns false when paused or when a touch begins on no selectable pog, and true
        /// otherwise. That includes the case where no moves are left, so the touch is consumed
        /// without effect.
        /// </summary>
        public bool OnGameTouchEvent(TouchWrapper touch) {
            if (Paused) {
                return false;
            }
            if (TouchEnabled) {
                return HandleTouch(touch);
            }
            else {
                return true;
            }
        }        
        
        protected override void OnInitialize() {
            OnReset();
        }

        public override void OnReset() {
            PressedPogController = null;
        }
        public override void SetPaused(bool paused)
        {
            base.SetPaused(paused);

            // Pausing mid-drag relaxes the jelly back to the pog's own position and drops the
            // selection, so a fresh touch is needed after resuming.
            if (paused && PressedPogController != null)
            {
                PressedPogController.JellyVfxController.SetJellyStrech(PressedPogController.transform.position);
                PressedPogController = null;
            }
        }

        bool HandleTouch(TouchWrapper touch) {
            // A second finger cancels the current aim, whatever phase the touch is in.
            if (Input.touches.Length > 1) {
                GameController.Instance.OnPogCancelTouch(PressedPogController);
                TouchActive(false);
                return false;
            }

            MousePosition = Camera.main.ScreenToWorldPoint(touch.Position);

            // Touch rotation
            if (touch.Phase == TouchPhase.Began) {
                RaycastHit2D[] hitAll = Physics2D.RaycastAll(MousePosition, Vector3.forward, 10);
                if (hitAll != null) {
                    PogController pog = null;
                    float minLength = float.MaxValue;
                    foreach (RaycastHit2D hit in hitAll) {
                        // Only pog touch areas count, and a pog is skipped while it is iced, still
                        // shrinking, or a rocket. Among the rest, the pog whose center is nearest
                        // the hit point wins, compared by squared distance so no square root is
                        // needed.
                        if (hit.collider.tag == Tags.PogTouch) {
                            // The touch collider sits on a child object, so its parent is the
                            // object the pool maps to a controller.
                            PogController pogChecker = GameController.Instance.PogsPool.GetController(hit.collider.transform.parent.gameObject) as PogController;
                            if (!pogChecker.IsIce && pogChecker.ShrinkCompleted && !pogChecker.RocketController.IsRocket) {
                                float distance = ((Vector2)pogChecker.transform.position - hit.point).sqrMagnitude;
                                if (distance < minLength) {
                                    minLength = distance;
                                    pog = pogChecker;
                                }
                            }
                        }
                    }
                    PressedPogController = pog;
                    if (PressedPogController != null) {
                        TouchActive(true);
                        Indicator.transform.position = PressedPogController.transform.position;
                        GameController.Instance.OnPogTouch(PressedPogController, MousePosition);
                        GameController.Instance.CameraController.SetCameraOffset(PressedPogController.transform.position);
                    }
					else {
						// Reports that the touch began on no selectable pog, so no aiming starts.
						return false;
					}
                }
            }
            else if (touch.Phase == TouchPhase.Ended) {
                if (PressedPogController != null) {
                    // A launch needs the shrink to be complete and the drag to be at least
                    // MinLaunchDistance. A shorter drag releases the selection without launching.
                    // If the shrink is not complete, the selection is kept.
                    if (PressedPogController.ShrinkCompleted) {
                        if (LaunchDis >= GameController.Instance.MinLaunchDistance) {
                            GameController.Instance.OnPogRelease(PressedPogController, MousePosition);
                        }
                        TouchActive(false);
                    }
                }
                // The camera offset is reset on every touch end, whether or not a pog was
                // launched.
                GameController.Instance.CameraController.ResetCameraOffset();
            }
            else if (touch.Phase == TouchPhase.Canceled) {
                GameController.Instance.OnPogCancelTouch(PressedPogController);
                TouchActive(false);
                GameController.Instance.CameraController.ResetCameraOffset();
            }

            // Rotation of indicator
            if (PressedPogController != null) {
                // A moving pog carries the indicator along with it.
                if (PressedPogController.IsMoving) {
                    Indicator.transform.position = PressedPogController.transform.position;
                }
                Indicator.RotateTowardsPoint(MousePosition, out LaunchDis);
                PressedPogController.RotateTowardsPoint(MousePosition);
                PressedPogController.JellyVfxController.SetJellyStrech(MousePosition);
            }
            
            return true;

        }

        #region HELPERS

        /// <summary>
        /// Shows the indicator and hides the tutorial hand while aiming, and does the reverse when
        /// aiming stops. Deactivating turns off the pog's custom spring direction before clearing
        /// the selection, so the pog is released from the drag.
        /// </summary>
        public void TouchActive(bool active) {			
			GameController.Instance.TutorialController.ToggleTutorialHand(!active);

            Indicator.gameObject.SetActive(active);

            if (PressedPogController != null) {
                PressedPogController.JellyVfxController.JellySpringController.SetCustomDirectionAndSpeedEnabled(active);
                if (!active) {
                    PressedPogController = null;
                } else {
                    PressedPogController.OnTouch();
                }
            }

        }
        #endregion
    }
}
