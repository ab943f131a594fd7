// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode, Gyroscope (not the real engine): state is fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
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
        public Quaternion attitude { get; set; } = Quaternion.identity; // setter: host only
    }

    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>(), pendingDown = new HashSet<int>(), pendingUp = new HashSet<int>(),
            down = new HashSet<int>(), up = new HashSet<int>();
        static Touch[] touchList = new Touch[0];
        const int Mouse = 100000;

        public static Touch[] touches { get => (Touch[])touchList.Clone(); set => touchList = value ?? new Touch[0]; } // setter: host only
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Vector3 mousePosition { get; set; } // setter: host only
        public static Vector3 acceleration { get; set; } // setter: host only
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static bool GetMouseButton(int button) => held.Contains(Mouse + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(Mouse + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(Mouse + button);
        public static bool GetKey(KeyCode key) => held.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => up.Contains((int)key);

        public static void SetMouseButton(int button, bool isDown) => Set(Mouse + button, isDown); // host only
        public static void SetKey(KeyCode key, bool isDown) => Set((int)key, isDown); // host only

        static void Set(int code, bool isDown)
        {
            if (isDown && held.Add(code)) pendingDown.Add(code);
            if (!isDown && held.Remove(code)) pendingUp.Add(code);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pendingDown);
            up.UnionWith(pendingUp);
            pendingDown.Clear();
            pendingUp.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            foreach (var s in new[] { held, pendingDown, pendingUp, down, up }) s.Clear();
            touchList = new Touch[0];
            mousePosition = acceleration = Vector3.zero;
            gyro = new Gyroscope();
        }
    }
}
