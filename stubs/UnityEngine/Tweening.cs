// Stand-in for DOTween (DG.Tweening): tweens of alpha, position and scale that advance with the
// frames of EngineLoop, sequences that wait their intervals, loops, and the callbacks they fire.
// Easing curves are taken as linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InBack, OutBack, OutElastic, OutExpo }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative;
        internal bool killed;
        internal bool completed;
        internal bool started;
        internal TweenCallback onComplete;

        /// <summary>Advances by dt and returns the time left over once it has ended.</summary>
        internal float Advance(float dt)
        {
            if (killed || completed) return dt;
            if (!started) { started = true; OnStart(); }
            elapsed += dt;
            float total = loops < 0 ? float.MaxValue : duration * loops;
            float t = Math.Min(elapsed, total);
            int cycle = duration > 0 ? (int)(t / duration) : loops;
            float frac = duration > 0 ? (t - cycle * duration) / duration : 1f;
            if (t >= total) { cycle = loops - 1; frac = 1f; }
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) frac = 1f - frac;
            Apply(frac);
            if (elapsed >= total)
            {
                completed = true;
                onComplete?.Invoke();
                return elapsed - total;
            }
            return 0f;
        }

        internal virtual void OnStart() { }
        internal abstract void Apply(float fraction);
    }

    public class Tweener : Tween
    {
        private readonly Func<float> m_get;
        private readonly Action<float> m_set;
        private readonly float m_end;
        private float m_start;

        internal Tweener(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            this.target = target;
            m_get = get;
            m_set = set;
            m_end = end;
            this.duration = duration;
            DOTween.Play(this);
        }

        internal override void OnStart() { m_start = m_get(); }

        internal override void Apply(float fraction)
        {
            float end = relative ? m_start + m_end : m_end;
            m_set(m_start + (end - m_start) * fraction);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<object> m_items = new List<object>();
        private int m_index;
        private float m_wait;

        internal Sequence() { DOTween.Play(this); }

        internal void Add(object item)
        {
            if (item is Tween t) DOTween.Stop(t);
            m_items.Add(item);
            duration = float.MaxValue;
        }

        internal override void Apply(float fraction) { }

        /// <summary>Runs its items in order: tweens to their end, intervals waited, callbacks fired.</summary>
        internal float Step(float dt)
        {
            while (m_index < m_items.Count && !killed)
            {
                object item = m_items[m_index];
                if (item is Tween t)
                {
                    dt = t.Advance(dt);
                    if (!t.completed) return 0f;
                }
                else if (item is float interval)
                {
                    m_wait += dt;
                    if (m_wait < interval) return 0f;
                    dt = m_wait - interval;
                    m_wait = 0f;
                }
                else ((TweenCallback)item)();
                m_index++;
            }
            if (!completed && !killed)
            {
                completed = true;
                onComplete?.Invoke();
            }
            return dt;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_playing = new List<Tween>();

        static DOTween()
        {
            EngineLoop.LateTick += Update;
        }

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Play(Tween t) { s_playing.Add(t); }

        internal static void Stop(Tween t) { s_playing.Remove(t); }

        internal static void KillTarget(object target, bool complete)
        {
            foreach (Tween t in s_playing.ToArray())
                if (ReferenceEquals(t.target, target)) t.Kill(complete);
        }

        private static void Update()
        {
            foreach (Tween t in s_playing.ToArray())
            {
                if (t is Sequence s) s.Step(Time.deltaTime);
                else t.Advance(Time.deltaTime);
                if (t.completed || t.killed) s_playing.Remove(t);
            }
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        private static Tweener Fade(Graphic g, float endValue, float duration)
        {
            return new Tweener(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            DOTween.KillTarget(target, complete);
            // Always returns 0, unlike DOTween, which returns how many tweens it killed.
            return 0;
        }

        /// <summary>
        /// snapping is ignored, unlike DOTween, which rounds the values to whole numbers when it is
        /// true.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position.y,
                y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            // Every axis starts from the x scale, so unequal axes jump to it on the first frame,
            // unlike DOTween, which tweens each axis from its own current value.
            return new Tweener(target, () => target.localScale.x, s => target.localScale = new Vector3(s, s, s), endValue, duration);
        }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) { return t.started && !t.completed && !t.killed; }

        /// <summary>Jumps to a time; a sequence skips what comes before it.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            // andPlay is ignored and the tween keeps running, and a sequence takes to as more time
            // from where it stands, unlike DOTween, which jumps to that position and pauses unless
            // andPlay is true.
            if (t is Sequence s) s.Step(to);
            else t.Advance(to - t.elapsed);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && !t.completed)
            {
                if (t is Sequence s) s.Step(float.MaxValue);
                else if (t.loops >= 0) t.Advance(float.MaxValue);
            }
            t.killed = true;
            DOTween.Stop(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(callback); return s; }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(interval); return s; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // A Sequence ignores these loops because Step never reads them, unlike DOTween, which
            // repeats sequences as well.
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
    }
}
