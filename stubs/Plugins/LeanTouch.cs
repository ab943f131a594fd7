// Stand-in for the LeanTouch plug-in (namespace Lean), not the real library: fingers from Input.touches, swipes, drag delta, MoveObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        internal int Index;
        internal Vector2 StartScreenPosition, LastScreenPosition, ScreenPosition;
        internal bool seen;

        public Vector2 SwipeDelta => ScreenPosition - StartScreenPosition;
    }

    public class LeanTouch : MonoBehaviour
    {
        static readonly List<LeanFinger> Fingers = new List<LeanFinger>();

        public static event Action<LeanFinger> OnFingerSwipe;

        // Mean screen delta of the fingers this frame.
        public static Vector2 DragDelta { get; private set; }

        void Update()
        {
            var lifted = new List<LeanFinger>();
            foreach (var f in Fingers)
            {
                f.seen = false;
                f.LastScreenPosition = f.ScreenPosition;
            }
            // Fingers come only from Input.touches; Lean Touch also makes a finger from the mouse,
            // which this stub never does.
            foreach (var t in Input.touches)
            {
                var f = Fingers.Find(x => x.Index == t.fingerId);
                if (f == null)
                {
                    f = new LeanFinger { Index = t.fingerId, StartScreenPosition = t.position, LastScreenPosition = t.position };
                    Fingers.Add(f);
                }
                f.ScreenPosition = t.position;
                f.seen = true;
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    lifted.Add(f);
                }
            }
            lifted.AddRange(Fingers.FindAll(f => !f.seen));
            var sum = Vector2.zero;
            foreach (var f in Fingers)
            {
                sum += f.ScreenPosition - f.LastScreenPosition;
            }
            DragDelta = Fingers.Count > 0 ? sum / Fingers.Count : Vector2.zero;
            foreach (var f in lifted)
            {
                Fingers.Remove(f);
                // A swipe here is any lifted finger at least a fixed 50 screen pixels from its
                // start, however long it was down, where Lean Touch uses its own adjustable swipe
                // and tap thresholds.
                if (f.SwipeDelta.magnitude >= 50f && OnFingerSwipe != null)
                {
                    foreach (Action<LeanFinger> d in OnFingerSwipe.GetInvocationList())
                    {
                        // Handlers left by destroyed objects are dropped.
                        if (d.Target is UnityEngine.Object o && o == null)
                        {
                            OnFingerSwipe -= d;
                        }
                        else
                        {
                            d(f);
                        }
                    }
                }
            }
        }

        void OnDisable()
        {
            Fingers.Clear();
            DragDelta = Vector2.zero;
        }

        // Moves the object so that its screen point moves by deltaScreenPosition.
        public static void MoveObject(Transform transform, Vector2 deltaScreenPosition, Camera camera = null)
        {
            if (camera == null)
            {
                camera = Camera.main;
            }
            var screen = camera.WorldToScreenPoint(transform.position);
            screen += new Vector3(deltaScreenPosition.x, deltaScreenPosition.y, 0f);
            transform.position = camera.ScreenToWorldPoint(screen);
        }
    }
}
