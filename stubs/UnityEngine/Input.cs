// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode, Gyroscope (not the real engine): state is fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        Space = 32, A = 97, D = 100
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        public Vector3 userAcceleration { get; set; } // setter: host only
    }

    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>();
        static Touch[] touchList = new Touch[0];
        const int Mouse = 100000;

        public static Touch[] touches { get => (Touch[])touchList.Clone(); set => touchList = value ?? new Touch[0]; } // setter: host only
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Vector3 mousePosition { get; set; } // setter: host only
        public static Vector3 acceleration { get; set; } // setter: host only
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static bool GetMouseButton(int button) => held.Contains(Mouse + button);
        public static bool GetKey(KeyCode key) => held.Contains((int)key);

        public static void SetMouseButton(int button, bool isDown) => Set(Mouse + button, isDown); // host only
        public static void SetKey(KeyCode key, bool isDown) => Set((int)key, isDown); // host only

        static void Set(int code, bool isDown)
        {
            if (isDown) held.Add(code); else held.Remove(code);
        }

        /// <summary>
        /// This is for the host only, since Unity's Input has no reset. It also swaps in a new
        /// Gyroscope, so a reference taken from gyro earlier is no longer the one Input serves.
        /// </summary>
        internal static void Reset()
        {
            held.Clear();
            touchList = new Touch[0];
            mousePosition = acceleration = Vector3.zero;
            gyro = new Gyroscope();
        }
    }
}
