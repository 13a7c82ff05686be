// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): Input, KeyCode, Touch and TouchPhase.
// The host (Engine) sets the pointer, the mouse buttons and the keys.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The keys that the scripts read.</summary>
    public enum KeyCode
    {
        Escape,
        U,
        I,
    }

    public enum TouchPhase
    {
        Began,
    }

    /// <summary>One finger on a touch screen.</summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Pointer, mouse buttons, keys and touches as the host set them.</summary>
    public static class Input
    {
        private static readonly bool[] buttons = new bool[3];
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressedSinceFrame = new HashSet<KeyCode>();
        private static HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly Touch[] noTouches = new Touch[0];

        /// <summary>Pointer in screen pixels, origin bottom left.</summary>
        public static Vector3 mousePosition { get; private set; }

        /// <summary>No touch screen: always empty.</summary>
        public static Touch[] touches { get { return noTouches; } }

        /// <summary>True while the mouse button (0 left, 1 right, 2 middle) is held.</summary>
        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < buttons.Length && buttons[button];
        }

        /// <summary>True in the first frame of a key press.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        /// <summary>True while the key is held.</summary>
        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        internal static void SetMousePosition(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
        }

        internal static void SetMouseButton(int button, bool down)
        {
            buttons[button] = down;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (held.Add(key)) pressedSinceFrame.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        /// <summary>Called by the loop at the start of a frame: the presses since the last frame become "down".</summary>
        internal static void BeginFrame()
        {
            downThisFrame = new HashSet<KeyCode>(pressedSinceFrame);
            pressedSinceFrame.Clear();
        }
    }
}
