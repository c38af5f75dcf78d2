/*
 * Routes screen touches to per-collider callbacks. The caller hands each TouchWrapper to
 * HandleTouch, which raycasts from GUICamera against the colliders registered for touch-down,
 * touch-up, move or over/out and invokes the matching delegate. Per-finger arrays carry state from
 * a touch's Began phase to its later phases: the touch-up target, the hover tracker, the
 * stationary hold time and the hold flag that HandleTouch returns. GUICamera must be set before
 * touches are handled. The shared EventTriggered flag allows only one down or up callback until
 * ResetTouches clears it.
 */
using System;
using System.Collections.Generic;
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.Input.Touch
{
    // Touch controller for GUI raycast based elements
    public class GUITouchController : TouchController
    {
        public delegate void OnTouchDown(Collider collider);

        public delegate void OnTouchUp(Collider collider);

        public delegate void OnMove(Collider collider, TouchWrapper touch);
        
        public delegate void OnOverOut(Collider collider, bool over);

        /// <summary>
        /// Lazily created by Instance; the private constructor keeps this the only way to obtain
        /// the controller.
        /// </summary>
        private static GUITouchController instance;

        /// <summary>
        /// Shared by all fingers. Once a touch-down or touch-up callback fires, no further down or
        /// up callbacks fire until ResetTouches is called. Move and over/out callbacks ignore it.
        /// </summary>
        private bool EventTriggered;

        private List<Collider> RegisteredColliders = new List<Collider>();
        private Dictionary<Collider, OnTouchDown> TouchDownEvents = new Dictionary<Collider, OnTouchDown>();
        private Dictionary<Collider, OnTouchUp> TouchUpEvents = new Dictionary<Collider, OnTouchUp>();
        private Dictionary<Collider, OnMove> MoveEvents = new Dictionary<Collider, OnMove>();
        private Dictionary<Collider, OnOverOut> overOutEvents = new Dictionary<Collider, OnOverOut>();

        /// <summary>
        /// Indexed by FingerId, so ids 0 to 12 are valid and a larger id throws
        /// IndexOutOfRangeException. True means the touch concerns a registered element. It stays
        /// set across later phases until the next Began or a successful touch up.
        /// </summary>
        private bool[] HoldFingers = new bool[MainTouchController.MaxNumOfInputEvents];

        /// <summary>
        /// Seconds a finger has accumulated while stationary. It is zeroed on Began and when hover
        /// starts or re-enters.
        /// </summary>
        private float[] HoldTime = new float[MainTouchController.MaxNumOfInputEvents];
        private const float HoldTimeout = 2.0f;

        /// <summary>
        /// Touch-up collider found under the finger at Began. A release fires its touch up only
        /// over this same collider.
        /// </summary>
        private Collider[] TouchUpCanTrigger = new Collider[MainTouchController.MaxNumOfInputEvents];

        /// <summary>
        /// Null when the finger has no hover tracking.
        /// </summary>
        private OverOutTracker[] OverOutCanTrigger = new OverOutTracker[MainTouchController.MaxNumOfInputEvents];

        private GUITouchController()
        {
        }

        /// <summary>
        /// Read only inside this class. HandleTouch does nothing while it is null, and every
        /// raycast helper assumes it is set.
        /// </summary>
        public Camera GUICamera { private get; set; }

        public static GUITouchController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GUITouchController();
                }
                return instance;
            }
        }

        /// <summary>
        /// Clears the shared flag so that one more touch-down or touch-up callback may fire.
        /// </summary>
        public void ResetTouches()
        {
            EventTriggered = false;
        }

        /// <summary>
        /// Returns the finger's hold flag after handling the phase. An earlier true value is kept
        /// even when this phase hits nothing, so a touch that began on an element keeps returning
        /// true while it moves off it.
        /// </summary>
        public bool HandleTouch(TouchWrapper touch)
        {
            if (GUICamera == null)
            {
                return false;
            }

            // A new touch must not inherit the previous touch's hold flag, touch-up target, hover
            // tracker or hold time for the same finger id.
            if (touch.Phase == TouchPhase.Began)
            {
                ResetFingerTracking(touch.FingerId);
                HoldTime[touch.FingerId] = 0.0f;
            }
            switch (touch.Phase)
            {
                case TouchPhase.Began:

                    // The touch-up target is looked up before any down callback runs, and no
                    // callback is invoked for it here.
                    Collider touchUpCollider = testTouchUp(touch.Position);

                    if (touchUpCollider != null)
                    {
                        TouchUpCanTrigger[touch.FingerId] = touchUpCollider;
                    }

                    Collider downCollider = TestTouchDownAndTriggerEvents(touch.Position);

                    // The down collider takes priority as the hover reference. If neither a down
                    // nor an up collider was hit, StartOverOut receives null.
                    Collider overOutCollider = (downCollider == null) ? touchUpCollider : downCollider;

                    StartOverOut(touch.Position, touch.FingerId, overOutCollider);


                    // testTouchMove only checks whether any move collider is hit. It fires nothing
                    // at Began.
                    if (downCollider != null || touchUpCollider != null || testTouchMove(touch.Position))
                    {
                        HoldFingers[touch.FingerId] = true;
                    }

                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    EndOverOut(touch.FingerId);

                    // TestTouchUpAndTriggerEvents clears the hold flag through ResetFingerTracking
                    // and then returns true, so a matched release still reports true.
                    if (TestTouchUpAndTriggerEvents(touch.Position, touch.FingerId))
                    {
                        HoldFingers[touch.FingerId] = true;
                    }
                    break;
                case TouchPhase.Moved:

                    TrackOverOut(touch.Position, touch.FingerId);

                    if (TestMoveEvents(touch.Position, touch))
                    {
                        HoldFingers[touch.FingerId] = true;
                    }
                    break;
                case TouchPhase.Stationary:

                    // The timeout check runs first. Because of the short-circuit, a timed-out
                    // touch up skips the move callback for this frame.
                    if (TestTouchUpTimeOutEvents(touch.Position, touch) || TestMoveEvents(touch.Position, touch))
                    {
                        HoldFingers[touch.FingerId] = true;
                    }
                    break;
                default:
                    throw new InvalidOperationException("Unhandled touch phase" + touch.Phase);
            }

            return HoldFingers[touch.FingerId];
        }

        /// <summary>
        /// HoldTime is left untouched here.
        /// </summary>
        private void ResetFingerTracking(int fingerId)
        {
            // Reset hold state for finger
            HoldFingers[fingerId] = false;
            TouchUpCanTrigger[fingerId] = null;
            OverOutCanTrigger[fingerId] = null;
        }

        /// <summary>
        /// Starts hover only when the touch also landed on a touch-down or touch-up collider. If
        /// validCollider is null, both values in the check below are null while overOutCollider is
        /// not, so the method returns.
        /// </summary>
        private void StartOverOut(Vector3 position, int fingerId, Collider validCollider)
        {
            List<Collider> colliders = new List<Collider>(overOutEvents.Keys);
            Collider overOutCollider = RaycastHelper.getClosestCollider(GUICamera, colliders, position);
            if (overOutCollider == null)
            {
                return;
            }
            Collider colliderWithCloserDistance = null;
            // Compares only the two candidates by their Z distance to the camera, through
            // RaycastHelper.
            if (validCollider != null)
            {
                List<Collider> checkColliders = new List<Collider>();
                checkColliders.Add(overOutCollider);
                checkColliders.Add(validCollider);
                colliderWithCloserDistance = RaycastHelper.getClosestColliderByZDistanceTOCamera(GUICamera,
                    checkColliders);
            }

            // Skips hover when a different down or up element is the closer one. When
            // validCollider is the hover collider itself, hover proceeds.
            if (colliderWithCloserDistance == validCollider && validCollider != overOutCollider)
            {
                return;
            }

            // A new tracker starts with over set to true, matching the enter callback fired just
            // below.
            OverOutCanTrigger[fingerId] = new OverOutTracker();

            OverOutCanTrigger[fingerId].collider = overOutCollider;

            HoldTime[fingerId] = 0.0f;

            overOutEvents[overOutCollider].Invoke(overOutCollider, true);
        }

        /// <summary>
        /// Raycasts only against the tracked collider, so sliding onto a different hover element
        /// never switches the target.
        /// </summary>
        private void TrackOverOut(Vector3 position, int fingerId)
        {
            if (OverOutCanTrigger[fingerId] != null)
            {
                List<Collider> colliders = new List<Collider>();
                colliders.Add(OverOutCanTrigger[fingerId].collider);

                Collider undercollider = RaycastHelper.getClosestCollider(GUICamera, colliders, position);

                // Stops tracking if the collider was unregistered mid-drag, so no callback is
                // invoked through a missing key.
                if (!overOutEvents.ContainsKey(OverOutCanTrigger[fingerId].collider))
                {
                    OverOutCanTrigger[fingerId] = null;
                }
                else if (undercollider == null && OverOutCanTrigger[fingerId].over)
                {
                    overOutEvents[OverOutCanTrigger[fingerId].collider].Invoke(OverOutCanTrigger[fingerId].collider, false);
                    OverOutCanTrigger[fingerId].over = false;
                }
                else if (undercollider != null && !OverOutCanTrigger[fingerId].over)
                {
                    // Re-entering the element restarts the stationary timeout.
                    HoldTime[fingerId] = 0.0f;
                    overOutEvents[OverOutCanTrigger[fingerId].collider].Invoke(OverOutCanTrigger[fingerId].collider, true);
                    OverOutCanTrigger[fingerId].over = true;
                }
            }
        }

        /// <summary>
        /// Fires a final leave callback whenever the tracker exists and its collider is still
        /// registered. This happens even if the finger is already outside and a leave has already
        /// fired.
        /// </summary>
        private void EndOverOut(int fingerId)
        {
            if (OverOutCanTrigger[fingerId] != null)
            {
                if (overOutEvents.ContainsKey(OverOutCanTrigger[fingerId].collider))
                {
                    overOutEvents[OverOutCanTrigger[fingerId].collider].Invoke(OverOutCanTrigger[fingerId].collider, false);
                }
                else
                {
                    OverOutCanTrigger[fingerId] = null;
                }
                OverOutCanTrigger[fingerId] = null;
            }
        }


        /// <summary>
        /// Returns the hit collider even when EventTriggered suppresses the callback, so hover and
        /// hold logic still see the press.
        /// </summary>
        private Collider TestTouchDownAndTriggerEvents(Vector3 position)
        {
            List<Collider> colliders = new List<Collider>(TouchDownEvents.Keys);


            Collider collider = RaycastHelper.getClosestCollider(GUICamera, colliders, position);

            if (collider == null)
            {
                return null;
            }


            if (!EventTriggered)
            {
                TouchDownEvents[collider].Invoke(collider);
                EventTriggered = true;
            }
            return collider;
        }


        /// <summary>
        /// Accumulates per stationary frame. At 0.016 s per frame, the 126th frame reaches 2.016,
        /// which exceeds HoldTimeout and forces a release.
        /// </summary>
        private bool TestTouchUpTimeOutEvents(Vector3 position, TouchWrapper touch)
        {
            HoldTime[touch.FingerId] += Time.deltaTime;

            // Hover is ended before the touch-up attempt, so the element receives its leave
            // callback either way.
            if (HoldTime[touch.FingerId] > HoldTimeout)
            {
                // Trigger touch up event in order to give play a chance to resolve jammed touch
                EndOverOut(touch.FingerId);

                return TestTouchUpAndTriggerEvents(touch.Position, touch.FingerId);
            }
            return false;
        }

        /// <summary>
        /// Fires on every Moved or Stationary frame the finger is over a move collider, not only on
        /// the first.
        /// </summary>
        private bool TestMoveEvents(Vector3 position, TouchWrapper touch)
        {
            List<Collider> colliders = new List<Collider>(MoveEvents.Keys);
            Collider collider = RaycastHelper.getClosestCollider(GUICamera, colliders, position);

            if (collider == null)
            {
                return false;
            }

            MoveEvents[collider].Invoke(collider, touch);
            return true;
        }

        /// <summary>
        /// Acts as a click test: the release must occur over the same touch-up collider recorded at
        /// Began.
        /// </summary>
        private bool TestTouchUpAndTriggerEvents(Vector3 position, int fingerId)
        {
            List<Collider> colliders = new List<Collider>(TouchUpEvents.Keys);
            Collider collider = RaycastHelper.getClosestCollider(GUICamera, colliders, position);


            // For example, pressing on A and releasing over B returns false, and so does releasing
            // over empty space.
            if (collider == null || TouchUpCanTrigger[fingerId] != collider)
            {
                return false;
            }

            // Clears the touch-up target, so a later timeout or release cannot fire the touch up
            // twice.
            ResetFingerTracking(fingerId);

            if (!EventTriggered)
            {
                TouchUpEvents[collider].Invoke(collider);
                EventTriggered = true;
            }

            return true;
        }


        /// <summary>
        /// Returns the first collider in list order whose own Raycast hits, not the nearest.
        /// Collider.Raycast ignores every other collider, so occlusion is not considered.
        /// </summary>
        private Collider GetAnyCollider(List<Collider> colliders, Vector3 position)
        {
            Ray ray = GUICamera.ScreenPointToRay(position);
            RaycastHit hit = new RaycastHit();

            foreach (Collider coll in colliders)
            {
                if (coll.Raycast(ray, out hit, float.MaxValue))
                {
                    return coll;
                }
            }
            return null;
        }


        private Collider GetAnyCollider(Collider collider, Vector3 position)
        {
            Ray ray = GUICamera.ScreenPointToRay(position);
            RaycastHit hit = new RaycastHit();

            if (collider.Raycast(ray, out hit, float.MaxValue))
            {
                return collider;
            }
            return null;
        }

        /// <summary>
        /// Registering twice for the same event kind fails the Assert. One collider may appear in
        /// several kinds, and RegisteredColliders gets one entry per registration.
        /// </summary>
        public void RegisterTouchDownEvent(Collider collider, OnTouchDown onTouchDown)
        {
            Assert.NotNull(collider, "collider");
            Assert.IsTrue(!TouchDownEvents.ContainsKey(collider), "Can't register more than one touch down event on collider: {0}", collider);

            TouchDownEvents.Add(collider, onTouchDown);
            RegisteredColliders.Add(collider);
        }

        /// <summary>
        /// List.Remove drops only one occurrence, mirroring the one entry each Register call added.
        /// </summary>
        public void UnregisterTouchDownEvent(Collider collider)
        {
            TouchDownEvents.Remove(collider);
            RegisteredColliders.Remove(collider);
        }

        public void RegisterTouchUpEvent(Collider collider, OnTouchUp onTouchUp)
        {

            Assert.NotNull(collider, "collider");
            Assert.IsTrue(!TouchUpEvents.ContainsKey(collider), "Can't register more than one touch up event on collider: {0}", collider);

            TouchUpEvents.Add(collider, onTouchUp);
            RegisteredColliders.Add(collider);
        }
        public void UnregisterTouchUpEvent(Collider collider)
        {
            TouchUpEvents.Remove(collider);
            RegisteredColliders.Remove(collider);
        }

        public void RegisterMoveEvent(Collider collider, OnMove onMove)
        {

            Assert.NotNull(collider, "collider");
            Assert.IsTrue(!MoveEvents.ContainsKey(collider), "Can't register more than one move event on collider: {0}", collider);

            MoveEvents.Add(collider, onMove);
            RegisteredColliders.Add(collider);
        }

        public void RegisterOverOutEvents(Collider collider, OnOverOut onOverOut)
        {
            Assert.NotNull(collider, "collider");
            Assert.IsTrue(!overOutEvents.ContainsKey(collider), "Can't register more than one over out event on collider: {0}", collider);

            overOutEvents.Add(collider, onOverOut);
            RegisteredColliders.Add(collider);
        }

        public void UnregisterOverOutEvents(Collider collider)
        {
            overOutEvents.Remove(collider);
            RegisteredColliders.Remove(collider);
        }

        public void UnregisterMoveEvent(Collider collider)
        {
            MoveEvents.Remove(collider);
            RegisteredColliders.Remove(collider);
        }

        /// <summary>
        /// Lookup only; it invokes nothing.
        /// </summary>
        private Collider testTouchUp(Vector3 position)
        {
            List<Collider> colliders = new List<Collider>(TouchUpEvents.Keys);
            return RaycastHelper.getClosestCollider(GUICamera, colliders, position);
        }

        /// <summary>
        /// Uses GetAnyCollider, so any hit move collider counts regardless of depth.
        /// </summary>
        private bool testTouchMove(Vector3 position)
        {
            List<Collider> colliders = new List<Collider>(MoveEvents.Keys);
            Collider collider = GetAnyCollider(colliders, position);

            if (collider == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hover state for one finger: the element being tracked and whether the finger is
        /// currently inside it.
        /// </summary>
        private class OverOutTracker
        {
            public Collider collider;
            public bool over = true;
        }
    }
}
