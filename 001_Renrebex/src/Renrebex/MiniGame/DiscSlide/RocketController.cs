/*
 * Turns a sliding pog into a rocket in two timed phases, advanced on the physics step. Activate
 * records the travel direction, applies heavy drag to stop the pog, turns off the jelly effects
 * and starts a shake. During the shake the graphics jitter while the body turns toward the travel
 * direction. When the shake ends, normal drag returns and the rocket phase pushes the pog along
 * its current heading, capped at MaxVelocity, until RocketDuration has passed and the jelly
 * effects come back. In the mariachi state an active rocket pauses itself and its particle
 * systems.
 */
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
    public class RocketController : PickupBehavior
    {
        #region Inspector fields

        [SerializeField] private PogController PogController;
        /// <summary>
        /// Applied to both linear and angular drag for the whole shake phase.
        /// </summary>
        [SerializeField] private float StopDrag = 50f;
        [SerializeField] private float RocketDuration = 2f;
        [SerializeField] private float ShakeDuration = 2;
        [SerializeField] private float ShakeAngleOffset = 30f;
        [SerializeField] private float MaxVelocity;
        [SerializeField] private float RocketForce;

        [SerializeField] private AnimationCurve ShakeCurve;
        [SerializeField] private AnimationCurve OrientCurve;

        #endregion

        #region Runtime fields

        private float RocketTime;
        private float ShakeTime;
        private float ShakeTimeNormalizationFactor;
        private Vector3 TravelDirection;
        private bool IsInShakeState;
        private bool IsInRocketState;
        private Quaternion StartAngle;
        private Quaternion TargetAngle;

        #endregion

        #region Properties

        public bool IsRocket => IsInShakeState || IsInRocketState;

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // A reciprocal computed once, so shake time maps onto the curves' 0..1 range. With
            // ShakeDuration 2, one second maps to 0.5.
            ShakeTimeNormalizationFactor = 1f / ShakeDuration;
            OnReset();
        }

        public override void OnReset()
        {
            base.OnReset();

            //reset ORIENTATION 
            PogController.PogGraphicsTransform.localRotation = Quaternion.identity;
            IsInShakeState = false;
            IsInRocketState = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            PauseVFX();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ResumeVFX();
        }

        protected override void OnFixedUpdate()
        {
            base.OnFixedUpdate();

            if (!IsInShakeState && !IsInRocketState)
                return;

            // Returns before either timer advances, so time spent in the mariachi state does not
            // count toward the shake or rocket duration.
            if (GameController.Instance.IsInMariachiState)
            {
                if (!Paused)
                {
                    SetPaused(true);
                }

                return;
            }
            else if (Paused)
            {
                SetPaused(false);
            }

            // Force runs before the shake check, so on the step where the shake ends, thrust only
            // starts on the following step.
            AddForceFixedUpdate();
            ShakeFixedUpdate();
        }

        #region Private methods

        public void Activate()
        {
            OnPickupActivate.Invoke();

            ShakeTime = 0;
            RocketTime = 0;
            IsInShakeState = true;
            IsInRocketState = false;
            // A stationary pog gives a zero direction, so the rocket phase adds no force and the
            // target angle works out to -90 degrees.
            TravelDirection = PogController.RigidBody2D.velocity.normalized;

            PogController.RigidBody2D.drag = StopDrag;
            PogController.RigidBody2D.angularDrag = StopDrag;

            PogController.JellySpringController.SetActive(false);
            PogController.JellyVfxController.SetWobbleActive(false);
            PogController.JellyVfxController.SetTrailEnabled(false);

            PogController.JellyVfxController.RocketShakePS.Play();

            //cache ORIENTATION 
            StartAngle = PogController.transform.localRotation;
            // Atan2 gives the heading in degrees from the +x axis, and subtracting 90 lines up the
            // local up axis. Example: travelling straight up, (0,1), gives 90 - 90 = 0.
            float targetAngle = Mathf.Atan2(TravelDirection.y, TravelDirection.x) * Mathf.Rad2Deg - 90;
            TargetAngle = Quaternion.AngleAxis(targetAngle, Vector3.forward);
        }

        private void AddForceFixedUpdate()
        {
            if (!IsInRocketState)
                return;

            // In FixedUpdate, Unity's Time.deltaTime returns the fixed timestep.
            RocketTime += Time.deltaTime;

            if (RocketTime >= RocketDuration)
            {
                OnRocketEnd();
            }
            else
            {
                PogController.RigidBody2D.AddForce(TravelDirection * RocketForce);
                // The direction is re-read from the velocity after each push, so collisions steer
                // the rocket.
                TravelDirection = PogController.RigidBody2D.velocity.normalized;

                // Squared magnitudes avoid a square root. With MaxVelocity 10, the speed is capped
                // once sqrMagnitude exceeds 100.
                if (PogController.RigidBody2D.velocity.sqrMagnitude > MaxVelocity * MaxVelocity)
                {
                    PogController.RigidBody2D.velocity = PogController.RigidBody2D.velocity.normalized * MaxVelocity;
                }
            }
        }

        private void OnRocketEnd()
        {
            PogController.JellySpringController.SetActive(true);
            PogController.JellyVfxController.SetWobbleActive(true);
            PogController.JellyVfxController.SetTrailEnabled(true);

            PogController.JellyVfxController.RocketTrailPS.Stop();
            IsInRocketState = false;

            OnPickupEnd.Invoke();
        }

        private void ShakeFixedUpdate()
        {
            if (!IsInShakeState)
                return;

            ShakeTime += Time.deltaTime;

            if (ShakeTime >= ShakeDuration)
            {
                OnShakeEnd();
            }
            else
            {
                float normalizedTime = ShakeTime * ShakeTimeNormalizationFactor;
                float shakeCurveEvaluation = ShakeCurve.Evaluate(normalizedTime);
                // The sign is positive on every third rendered frame and negative on the other
                // two, giving an uneven jitter tied to the frame count rather than the physics
                // step.
                float sign = Time.frameCount % 3 == 0 ? 1 : -1;

                float rot = ShakeAngleOffset * shakeCurveEvaluation * sign;
                Quaternion rotation = Quaternion.Euler(Vector3.forward * rot);
                // Turns the body from its cached start angle toward the travel heading, paced by
                // OrientCurve rather than linearly.
                Quaternion forwardOrientation = Quaternion.Lerp(StartAngle, TargetAngle, OrientCurve.Evaluate(normalizedTime));

                //ORIENTATION FORWARD
                PogController.PogGraphicsTransform.localRotation = rotation;
                //FORWARD
                PogController.transform.localRotation = forwardOrientation;
            }
        }

        private void OnShakeEnd()
        {
            //ORIENTATION
            PogController.PogGraphicsTransform.localRotation = Quaternion.identity;
            PogController.JellyVfxController.RocketShakePS.Stop();

            PogController.JellyVfxController.RocketTrailPS.Play();

            IsInShakeState = false;
            // Restoring the pog's defaults lets the rocket phase accelerate freely.
            PogController.RigidBody2D.drag = PogController.DefaultDrag;
            PogController.RigidBody2D.angularDrag = PogController.DefaultAngularDrag;

            IsInRocketState = true;
        }

        private void PauseVFX()
        {
            if (PogController.JellyVfxController.RocketShakePS.isPlaying)
            {
                PogController.JellyVfxController.RocketShakePS.Pause();
            }

            if (PogController.JellyVfxController.RocketTrailPS.isPlaying)
            {
                PogController.JellyVfxController.RocketTrailPS.Pause();
            }
        }

        private void ResumeVFX()
        {
            // A paused system is played to resume it, then stopped at once if its phase is no
            // longer active, so effects do not restart for a phase that has ended.
            if (PogController.JellyVfxController.RocketTrailPS.isPaused)
            {
                PogController.JellyVfxController.RocketTrailPS.Play();

                if (!IsInRocketState)
                {
                    PogController.JellyVfxController.RocketTrailPS.Stop();
                }
            }

            if (PogController.JellyVfxController.RocketShakePS.isPaused)
            {
                PogController.JellyVfxController.RocketShakePS.Play();

                if (!IsInShakeState)
                {
                    PogController.JellyVfxController.RocketShakePS.Stop();
                }
            }
        }
        #endregion
    }
}
