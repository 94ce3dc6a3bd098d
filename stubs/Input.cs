// Stand-in for the Unity engine, written for this project: input state that the host sets each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // The pointer now and as it was at the end of the last frame.
        static Vector3 s_Pos, s_PrevPos;
        static bool s_Held, s_PrevHeld;
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<string> s_Buttons = new HashSet<string>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>Host-settable; when false there are no touches, only the mouse.</summary>
        public static bool touchSupported { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;

        public static Vector3 mousePosition { get { return s_Pos; } }

        public static Touch[] touches
        {
            get
            {
                if (!touchSupported || (!s_Held && !s_PrevHeld)) return new Touch[0];
                TouchPhase phase = !s_Held ? TouchPhase.Ended
                    : !s_PrevHeld ? TouchPhase.Began
                    : s_Pos != s_PrevPos ? TouchPhase.Moved : TouchPhase.Stationary;
                return new[] { new Touch { fingerId = 0, position = s_Pos, phase = phase } };
            }
        }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // The pointer is a finger when touches are supported: it is also a mouse only while simulated.
        static bool Mouse { get { return !touchSupported || simulateMouseWithTouches; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held && Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Held && !s_PrevHeld && Mouse; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return s_Buttons.Contains(buttonName); }
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }

        /// <summary>Host-facing: the pointer (one finger, id 0, and mouse button 0) for the coming frame.
        /// A touch is Began on the frame it is pressed, then Moved or Stationary, and Ended on the first
        /// frame after it is let go.</summary>
        public static void SetPointer(Vector3 screenPosition, bool held)
        {
            s_Pos = screenPosition;
            s_Held = held;
        }

        /// <summary>Host-facing: the key is down for the next frame only.</summary>
        public static void PressKey(KeyCode key) { s_Keys.Add(key); }

        /// <summary>Host-facing: the button is down for the next frame only.</summary>
        public static void PressButton(string buttonName) { s_Buttons.Add(buttonName); }

        /// <summary>Host-facing: the axis keeps this value until changed.</summary>
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        /// <summary>Host-facing, after each frame: advances touch phases and clears one-frame presses.</summary>
        public static void EndFrame()
        {
            s_PrevPos = s_Pos;
            s_PrevHeld = s_Held;
            s_Keys.Clear();
            s_Buttons.Clear();
        }
    }
}
