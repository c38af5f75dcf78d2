/*
 * Engine stand-in: the input of the current frame, fed by the host: touches, keys pressed this
 * frame and the mouse (position, held left button and its press and release edges).
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        internal static Touch[] Touches = new Touch[0];
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static Vector3 MousePosition;
        internal static bool MouseHeld;
        internal static bool MouseDown;
        internal static bool MouseUp;

        public static Touch[] touches
        {
            get { return (Touch[])Touches.Clone(); }
        }

        public static Vector3 mousePosition
        {
            get { return MousePosition; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return KeysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && MouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && MouseUp;
        }

        // Ends the frame: key presses, mouse edges and touches last one frame.
        internal static void EndFrame()
        {
            KeysDown.Clear();
            MouseDown = false;
            MouseUp = false;
            Touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public float deltaTime { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        P = 112
    }
}
