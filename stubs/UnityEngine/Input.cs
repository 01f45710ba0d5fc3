// Stand-in for the engine (see README.md): touches and keys. The host and the tests feed them through
// the stand-in-only methods below; Began and Ended last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// Unity's Touch also carries members such as deltaPosition, deltaTime and tapCount, while this
    /// stub keeps only the finger id, position and phase.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        class Finger
        {
            public Vector2 position;
            public Vector2 lastPosition;
            public bool began = true;
            public bool released;
        }

        static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();

        public static bool multiTouchEnabled = true;

        public static Touch[] touches
        {
            get { return (Touch[])current.Clone(); }
        }

        public static int touchCount
        {
            get { return current.Length; }
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key)
        {
            // In Unity GetKey stays true for every frame the key is held, but here it gives the
            // same answer as GetKeyDown: true only in the one frame after PressKey.
            return downThisFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return upThisFrame.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return downThisFrame.Count > 0; }
        }

        // ---- Feed (stand-in only): what the coming frame sees ----

        /// <summary>A finger goes down at a screen point.</summary>
        public static void TouchDown(int fingerId, Vector2 position)
        {
            fingers[fingerId] = new Finger { position = position, lastPosition = position };
        }

        /// <summary>A held finger moves to a screen point.</summary>
        public static void TouchMove(int fingerId, Vector2 position)
        {
            if (fingers.TryGetValue(fingerId, out Finger f)) f.position = position;
        }

        /// <summary>A held finger lifts: the coming frame sees Ended.</summary>
        public static void TouchUp(int fingerId)
        {
            if (fingers.TryGetValue(fingerId, out Finger f)) f.released = true;
        }

        /// <summary>A key goes down in the coming frame and up in the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            upThisFrame.Clear();
            upThisFrame.UnionWith(downThisFrame);
            downThisFrame.Clear();
            downThisFrame.UnionWith(pressed);
            pressed.Clear();

            foreach (int id in endedShown)
            {
                fingers.Remove(id);
            }
            endedShown.Clear();
            List<Touch> list = new List<Touch>();
            foreach (var pair in fingers)
            {
                Finger f = pair.Value;
                TouchPhase phase;
                if (f.began) phase = TouchPhase.Began;
                else if (f.released) phase = TouchPhase.Ended;
                else if (f.position != f.lastPosition) phase = TouchPhase.Moved;
                else phase = TouchPhase.Stationary;
                list.Add(new Touch
                {
                    fingerId = pair.Key,
                    position = f.position,
                    phase = phase
                });
                if (phase == TouchPhase.Ended) endedShown.Add(pair.Key);
                f.began = false;
                f.lastPosition = f.position;
            }
            current = list.ToArray();
            if (current.Length > 0) mousePosition = current[0].position;
        }

        static readonly HashSet<int> endedShown = new HashSet<int>();
    }
}
