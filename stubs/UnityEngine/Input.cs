// Stand-in for the Unity engine (UnityEngine): Input with one touch and the mouse, set by EngineHost.Tap / PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Tab = 9 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static readonly Queue<Vector2> taps = new Queue<Vector2>();
        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch? touch;
        static bool endedSeenByFixedStep;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touch.HasValue) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touch?.phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touch?.phase == TouchPhase.Ended; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static float GetAxisRaw(string axisName) { return 0f; }

        // A tap: Began + button down on one frame, Ended + button up on the next (kept one more frame when that
        // frame had no fixed step, so FixedUpdate readers see the release), then no touch.
        internal static void Apply()
        {
            keys.Clear();
            keys.UnionWith(keysNext);
            keysNext.Clear();
            if (touch?.phase == TouchPhase.Began) { SetTouch(TouchPhase.Ended, touch.Value.position); endedSeenByFixedStep = false; }
            else if (touch?.phase == TouchPhase.Ended && !endedSeenByFixedStep && Time.timeScale > 0f) endedSeenByFixedStep = true;
            else touch = null;
            if (touch == null && taps.Count > 0) SetTouch(TouchPhase.Began, taps.Dequeue());
        }
        internal static void FixedSteps(int n) { if (n > 0 && touch?.phase == TouchPhase.Ended) endedSeenByFixedStep = true; }
        static void SetTouch(TouchPhase phase, Vector2 p)
        {
            touch = new Touch { fingerId = 0, phase = phase, position = p };
            mousePosition = new Vector3(p.x, p.y, 0f);
        }
        internal static void Reset()
        {
            taps.Clear(); keysNext.Clear(); keys.Clear();
            touch = null; mousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}
