// Stand-in for the DOTween tweening library: a small real tween engine run by the engine
// stand-in's frame loop (DOTween.Update); only the members src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// A small working tween engine. Each shortcut, or DOTween.To, builds a ValueTweener from a
    /// getter, a setter and a lerp, and registers it in one shared list. DOTween.Update is driven
    /// once per frame by the engine loop. It moves every tween through its delay, its loops and its
    /// easing until the tween finishes and removes itself. Settings are fluent extension methods
    /// that write the tween's fields directly.
    /// </summary>
    public delegate void TweenCallback();

    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T value);

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InOutFlash
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    // A running tween: delay, then one or more loops of `duration` seconds. Subclasses say how to
    // capture the start value and how to set the value at a given eased progress.
    public abstract class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool finished;
        private float delayElapsed;
        private float elapsed;
        private int completedLoops;

        // Captures the start value from the getter, unless From() already fixed it.
        internal abstract void Begin();

        // Sets the value at progress p (0 = start value, 1 = end value; may overshoot).
        internal abstract void Apply(float p);

        // From(): the given value becomes the start, the current value the end.
        internal abstract void SwapToFrom();

        private bool TargetGone
        {
            get { return hasTarget && target == null; }
        }

        internal void Update(float deltaTime)
        {
            if (finished)
            {
                return;
            }
            if (TargetGone)
            {
                Kill();
                return;
            }
            if (!started)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                if (!Start(true))
                {
                    return;
                }
            }
            elapsed += deltaTime;
            bool infinite = loops < 0;
            while (duration > 0f && elapsed >= duration && (infinite || completedLoops < loops - 1))
            {
                elapsed -= duration;
                completedLoops++;
            }
            if (duration <= 0f || (!infinite && elapsed >= duration))
            {
                Finish(true);
                return;
            }
            float t = elapsed / duration;
            if (IsBackwards(completedLoops))
            {
                t = 1f - t;
            }
            if (!SafeApply(DOTween.Evaluate(ease, t)))
            {
                return;
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
        }

        // Jumps to the final value (starting the tween first if its delay has not run out).
        internal void Complete(bool withCallbacks)
        {
            if (finished)
            {
                return;
            }
            if (TargetGone)
            {
                Kill();
                return;
            }
            if (!started && !Start(withCallbacks))
            {
                return;
            }
            Finish(withCallbacks);
        }

        internal void RunFrom()
        {
            try
            {
                SwapToFrom();
            }
            catch (Exception)
            {
                Kill();
            }
        }

        internal void Kill()
        {
            finished = true;
            DOTween.Remove(this);
        }

        private bool Start(bool withCallbacks)
        {
            started = true;
            try
            {
                Begin();
            }
            catch (Exception)
            {
                Kill();
                return false;
            }
            if (withCallbacks && onStart != null)
            {
                onStart();
            }
            return !finished;
        }

        // The last loop (or, looping forever, the current one) ends at the start value when it
        // runs backwards (Yoyo), otherwise at the end value.
        private void Finish(bool withCallbacks)
        {
            int lastLoop = loops < 0 ? completedLoops : loops - 1;
            bool applied = SafeApply(IsBackwards(lastLoop) ? 0f : 1f);
            Kill();
            if (!applied || !withCallbacks)
            {
                return;
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private bool IsBackwards(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1;
        }

        // Like DOTween's safe mode: a getter or setter that throws (e.g. on a destroyed object)
        // kills its tween silently instead of breaking the frame loop.
        private bool SafeApply(float p)
        {
            try
            {
                Apply(p);
                return true;
            }
            catch (Exception)
            {
                Kill();
                return false;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;
        private T endValue;
        private bool startFixed;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            if (!startFixed)
            {
                startValue = getter();
            }
        }

        internal override void Apply(float p)
        {
            setter(lerp(startValue, endValue, p));
        }

        internal override void SwapToFrom()
        {
            startValue = endValue;
            endValue = getter();
            startFixed = true;
            setter(startValue);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Create<float>(null, getter, setter, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return CreateAlpha(null, getter, setter, endValue, duration);
        }

        /// <summary>
        /// This matches tweens by their SetId value only and returns nothing. DOTween's own
        /// Complete takes a target or an id, matches either, and returns how many tweens it
        /// completed.
        /// </summary>
        public static void Complete(object id)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.finished && Equals(tween.id, id))
                {
                    tween.Complete(true);
                }
            }
        }

        public static void CompleteAll(bool withCallbacks = true)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Complete(withCallbacks);
            }
        }

        // Called by the engine stand-in once per frame with the scaled delta time.
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Update(deltaTime);
            }
        }

        // Drops every tween (the host calls it between tests).
        internal static void Clear()
        {
            foreach (Tween tween in tweens)
            {
                tween.finished = true;
            }
            tweens.Clear();
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static Tweener Create<T>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue,
            float duration, Func<T, T, float, T> lerp)
        {
            ValueTweener<T> tween = new ValueTweener<T>(getter, setter, endValue, lerp);
            tween.target = target;
            tween.hasTarget = !ReferenceEquals(target, null);
            tween.duration = duration;
            tweens.Add(tween);
            return tween;
        }

        // Tweens only the alpha of a colour, reading the other channels live.
        internal static Tweener CreateAlpha(UnityEngine.Object target, DOGetter<Color> getter, DOSetter<Color> setter,
            float endAlpha, float duration)
        {
            return Create<float>(target, () => getter().a, a =>
            {
                Color c = getter();
                setter(new Color(c.r, c.g, c.b, a));
            }, endAlpha, duration, Mathf.LerpUnclamped);
        }

        // Ease curves: 0 maps to 0 and 1 to 1 exactly.
        internal static float Evaluate(Ease ease, float t)
        {
            t = Mathf.Clamp01(t);
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    float u = 2f - 2f * t;
                    return 1f - u * u * u / 2f;
                case Ease.InOutFlash:
                    // Three flashes: the value jumps up to the end and falls back to the linear
                    // trend, each time a little closer to the end.
                    float s = Mathf.Sin(Mathf.PI * 3f * t);
                    return t + (1f - t) * s * s;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T From<T>(this T t) where T : Tween
        {
            t.RunFrom();
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Create<Vector3>(target, () => target.position, v => target.position = v, endValue, duration,
                (s, e, p) => Snap(Vector3.LerpUnclamped(s, e, p), snapping));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create<float>(target, () => target.position.y, y =>
            {
                Vector3 v = target.position;
                target.position = new Vector3(v.x, y, v.z);
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue,
                duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Create<float>(target, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(x, v.y, v.z);
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create<float>(target, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(v.x, y, v.z);
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue,
                duration, Vector3.LerpUnclamped);
        }

        // Oscillates the local scale around its start value and ends exactly on it.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato,
            float elasticity)
        {
            return DOTween.Create<Vector3>(target, () => target.localScale, v => target.localScale = v, punch, duration,
                (s, e, p) => s + e * Punch(p, vibrato, elasticity));
        }

        // Oscillates the local rotation by punch (euler degrees) and ends exactly on the start.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato,
            float elasticity)
        {
            return DOTween.Create<Quaternion>(target, () => target.localRotation, q => target.localRotation = q,
                default(Quaternion), duration, (s, e, p) => s * Quaternion.Euler(punch * Punch(p, vibrato, elasticity)));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato,
            float randomness, bool snapping = false)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness,
                snapping);
        }

        // Shakes the local position through random offsets within strength (about vibrato per
        // second, shrinking over time) and ends exactly at the start; randomness is ignored.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato,
            float randomness, bool snapping = false)
        {
            int segments = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] points = new Vector3[segments + 1];
            for (int i = 0; i <= segments; i++)
            {
                float decay = 1f - (float)i / segments;
                points[i] = i == 0 || i == segments
                    ? Vector3.zero
                    : new Vector3(Shake(strength.x * decay), Shake(strength.y * decay), Shake(strength.z * decay));
            }
            return DOTween.Create<Vector3>(target, () => target.localPosition, v => target.localPosition = v,
                Vector3.zero, duration, (s, e, p) =>
                {
                    float x = Mathf.Clamp01(p) * segments;
                    int i = Math.Min((int)x, segments - 1);
                    return Snap(s + Vector3.LerpUnclamped(points[i], points[i + 1], x - i), snapping);
                });
        }

        // Rotates by byValue (euler degrees) from wherever the transform is, applying only the
        // increment each update so several such tweens add up.
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.Create<Vector3>(target, () => applied, v =>
            {
                target.localRotation = target.localRotation * Quaternion.Euler(v - applied);
                applied = v;
            }, byValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.CreateAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Create<Color>(target, () => target.color, c => target.color = c, endValue, duration,
                Color.LerpUnclamped);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.CreateAlpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Create<Color>(target, () => target.color, c => target.color = c, endValue, duration,
                Color.LerpUnclamped);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Create<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration,
                Mathf.LerpUnclamped);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return DOTween.Create<Color>(target, () => target.GetColor(property), c => target.SetColor(property, c),
                endValue, duration, Color.LerpUnclamped);
        }

        // Punch curve at progress p: out to 1, back past 0 to -elasticity, and so on for vibrato
        // swings of shrinking size, then back to exactly 0.
        private static float Punch(float p, int vibrato, float elasticity)
        {
            int swings = Math.Max(1, vibrato);
            float x = Mathf.Clamp01(p) * (swings + 1);
            int i = (int)x;
            if (i > swings)
            {
                return 0f;
            }
            float f = (1f - Mathf.Cos((x - i) * Mathf.PI)) * 0.5f;
            float from = PunchPeak(i, swings, elasticity);
            return from + (PunchPeak(i + 1, swings, elasticity) - from) * f;
        }

        private static float PunchPeak(int k, int swings, float elasticity)
        {
            if (k == 0 || k > swings)
            {
                return 0f;
            }
            float amplitude = 1f - (float)(k - 1) / swings;
            return k % 2 == 1 ? amplitude : -elasticity * amplitude;
        }

        private static float Shake(float strength)
        {
            float s = Mathf.Abs(strength);
            return UnityEngine.Random.Range(-s, s);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            if (!snapping)
            {
                return v;
            }
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }
    }
}
