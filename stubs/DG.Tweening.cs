// Stand-in for DOTween (DG.Tweening): tweens of floats, colours and scales, and sequences that play
// them in turn, advanced on scaled time once a frame. A tween takes its start value when it starts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutQuint,
        OutQuint
    }

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed = -1;
        Ease ease;
        public Action onComplete;

        internal Tween(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            running.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // Returns the time left over once complete, or -1 while it runs.
        internal virtual float Step(float dt)
        {
            if (elapsed < 0)
            {
                elapsed = 0;
                begin?.Invoke();
            }
            elapsed += dt;
            float t = elapsed >= duration ? 1 : elapsed / duration;
            apply?.Invoke(ease == Ease.Linear ? t : ease == Ease.OutQuint ? 1 - MathF.Pow(1 - t, 5) : t < 0.5f ? 16 * MathF.Pow(t, 5) : 1 - MathF.Pow(2 - 2 * t, 5) / 2);
            if (elapsed < duration) return -1;
            onComplete?.Invoke();
            return elapsed - duration;
        }

        internal static void Advance(float dt)
        {
            foreach (var tween in running.ToList())
                if (tween.Step(dt) >= 0) running.Remove(tween);
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();

        internal Sequence() : base(0, null, null) { }

        public Sequence Append(Tween tween)
        {
            running.Remove(tween);
            parts.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tween(interval, null, null));

        internal override float Step(float dt)
        {
            for (; parts.Count > 0; parts.RemoveAt(0))
                if ((dt = parts[0].Step(dt)) < 0) return -1;
            onComplete?.Invoke();
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tween(duration, () => start = getter(), t => setter(start + (endValue - start) * t));
        }

        public static Tween To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            Color s = default, e = endValue;
            return new Tween(duration, () => s = getter(), t => setter(new Color(s.r + (e.r - s.r) * t, s.g + (e.g - s.g) * t, s.b + (e.b - s.b) * t, s.a + (e.a - s.a) * t)));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return new Tween(duration, () => start = target.localScale, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tween DOScaleY(this RectTransform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
    }
}
