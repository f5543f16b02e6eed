// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the pointer and keys the host delivers (one finger, which is also mouse button 0).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum KeyCode { Escape = 27, Space = 32 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector2 s_Position;
        internal static bool s_Held, s_Down, s_Up, s_Touching;
        internal static TouchPhase s_Phase;
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return new Vector3(s_Position.x, s_Position.y, 0f); } }
        /// <summary>
        /// Only button 0 ever reports; Unity also reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static int touchCount { get { return s_Touching ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = s_Position, phase = s_Phase };
        }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>
        /// Same test as GetKeyDown, so true only in the press frame; Unity's GetKey stays true
        /// while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }

        // After each frame of the host's: presses and releases last one frame, a held finger becomes stationary.
        internal static void EndFrame()
        {
            s_Down = false; s_KeysDown.Clear();
            if (s_Up) { s_Up = false; s_Touching = false; }
            if (s_Touching) s_Phase = TouchPhase.Stationary;
        }
        internal static void Reset()
        {
            s_Position = Vector2.zero; s_Held = s_Down = s_Up = s_Touching = false; s_KeysDown.Clear(); multiTouchEnabled = true;
        }
    }
}
