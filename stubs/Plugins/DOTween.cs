// Stand-in for the DOTween plug-in (DG.Tweening), not the real library: the shortcuts, settings and eases the scripts use; tweens run on game time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutExpo, OutBounce, OutElastic, InOutElastic }

    public class Tweener
    {
        internal object target;
        internal float duration, delay, elapsed, vibes;
        internal Ease ease = Ease.OutQuad;
        internal bool started, done, paused, killed, punch, angles;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 start, end, delta;
        internal TweenCallback onComplete;

        // Reads the start value when the tween starts (after its delay).
        internal void Begin()
        {
            started = true;
            start = get();
            delta = punch ? end : end - start;
            if (angles)
            {
                delta = new Vector3(Wrap(delta.x), Wrap(delta.y), Wrap(delta.z));
            }
        }

        static float Wrap(float a)
        {
            return ((a % 360f) + 540f) % 360f - 180f;
        }

        internal void Apply(float p)
        {
            if (p >= 1f)
            {
                done = true;
                set(punch ? start : end);
            }
            else if (punch)
            {
                set(start + delta * (MathF.Sin(p * MathF.PI * vibes) * (1f - p)));
            }
            else
            {
                set(start + delta * DOTween.Evaluate(ease, p));
            }
        }
    }

    public class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static DOTweenComponent updater;

        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            if (updater == null)
            {
                // First use, or the host destroyed everything: a fresh updater kept across scenes.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                updater = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            var t = new Tweener { target = target, get = get, set = set, end = end, duration = duration };
            if (duration <= 0f)
            {
                t.Begin();
                t.Apply(1f);
            }
            tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.paused)
                {
                    continue;
                }
                if (!t.done)
                {
                    t.elapsed += dt;
                    if (t.elapsed < t.delay)
                    {
                        continue;
                    }
                    if (!t.started)
                    {
                        t.Begin();
                    }
                    t.Apply((t.elapsed - t.delay) / t.duration);
                    if (!t.done)
                    {
                        continue;
                    }
                }
                tweens.Remove(t);
                try
                {
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message + " (" + e.GetType().Name + ")");
                }
            }
        }

        static void ForTarget(object target, Action<Tweener> action)
        {
            foreach (var t in tweens.ToArray())
            {
                if (ReferenceEquals(t.target, target))
                {
                    action(t);
                }
            }
        }

        /// <summary>
        /// Unlike DOTween, whose Kill with complete true first sends each tween to its end value
        /// and fires its OnComplete, this stub ignores `complete`: tweens stop where they are and
        /// no callback runs.
        /// </summary>
        public static void Kill(object targetOrId, bool complete)
        {
            ForTarget(targetOrId, t =>
            {
                t.killed = true;
                tweens.Remove(t);
            });
        }

        public static void Pause(object targetOrId)
        {
            ForTarget(targetOrId, t => t.paused = true);
        }

        public static void Play(object targetOrId)
        {
            ForTarget(targetOrId, t => t.paused = false);
        }

        internal static float Evaluate(Ease ease, float p)
        {
            const float c4 = 2f * MathF.PI / 3f, c5 = 2f * MathF.PI / 4.5f;
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.OutExpo:
                    return 1f - MathF.Pow(2f, -10f * p);
                case Ease.OutBounce:
                    return Bounce(p);
                case Ease.OutElastic:
                    return p <= 0f ? 0f : MathF.Pow(2f, -10f * p) * MathF.Sin((p * 10f - 0.75f) * c4) + 1f;
                case Ease.InOutElastic:
                    if (p <= 0f)
                    {
                        return 0f;
                    }
                    return p < 0.5f
                        ? -(MathF.Pow(2f, 20f * p - 10f) * MathF.Sin((20f * p - 11.125f) * c5)) / 2f
                        : MathF.Pow(2f, -20f * p + 10f) * MathF.Sin((20f * p - 11.125f) * c5) / 2f + 1f;
                default:
                    return 1f - (1f - p) * (1f - p);
            }
        }

        static float Bounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1f / d)
            {
                return n * p * p;
            }
            if (p < 2f / d)
            {
                p -= 1.5f / d;
                return n * p * p + 0.75f;
            }
            if (p < 2.5f / d)
            {
                p -= 2.25f / d;
                return n * p * p + 0.9375f;
            }
            p -= 2.625f / d;
            return n * p * p + 0.984375f;
        }
    }

    // The updater: advances every tween on game time.
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        public static Tweener SetDelay(this Tweener t, float delay)
        {
            t.delay = delay;
            return t;
        }

        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// The elasticity argument is ignored here; in DOTween it controls how far the punch swings
        /// back past the start value.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var tw = DOTween.To(t, () => t.localScale, v => t.localScale = v, punch, duration);
            tw.punch = true;
            tw.vibes = MathF.Max(1f, MathF.Round(vibrato * duration));
            return tw;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.To(t, () => t.localPosition, v => { var p = t.localPosition; p.x = v.x; t.localPosition = p; },
                new Vector3(endValue, 0f, 0f), duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(t, () => t.localPosition, v => { var p = t.localPosition; p.y = v.y; t.localPosition = p; },
                new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration)
        {
            return DOTween.To(t, () => t.localPosition, v => { var p = t.localPosition; p.z = v.z; t.localPosition = p; },
                new Vector3(0f, 0f, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            var tw = DOTween.To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);
            tw.angles = true;
            return tw;
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        {
            return DOTween.To(t, () => t.anchoredPosition, v => t.anchoredPosition = new Vector2(v.x, t.anchoredPosition.y),
                new Vector3(endValue, 0f, 0f), duration);
        }

        /// <summary>
        /// Unlike DOTween, which rounds the values to whole numbers when snapping is true, this
        /// stub ignores `snapping`.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(t, () => t.anchoredPosition, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v.y),
                new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOFillAmount(this Image t, float endValue, float duration)
        {
            return DOTween.To(t, () => new Vector3(t.fillAmount, 0f, 0f), v => t.fillAmount = v.x, new Vector3(endValue, 0f, 0f), duration);
        }
    }
}
