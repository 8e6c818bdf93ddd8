// Stand-in for DOTween (DG.Tweening) core: tweens over scaled time, their settings (delay, ease, relative, loops,
// OnComplete), kills, and the hidden "[DOTween]" object whose Update advances them once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only six eases exist in this stub, while DOTween's Ease has many more, such as InQuad and
    /// InOutSine; Eval reaches OutQuad through its default branch.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, OutBack, OutCubic, OutExpo }
    /// <summary>
    /// DOTween's LoopType also has Incremental, which is absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also has LocalAxisAdd, which is absent here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd }

    public struct Color2
    {
        public Color ca, cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
    }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, dead;
        internal Action begin;          // captures the start value (after the delay)
        internal Action<float> apply;   // sets the target at an eased progress (0 = start, 1 = end)
        internal TweenCallback onComplete;

        void Begin() { if (!started) { started = true; begin(); } }

        internal void Step(float dt)
        {
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0) return;
            Begin();
            if (duration <= 0 || loops >= 0 && t >= duration * loops - 1e-4f) { Finish(); return; }
            float x = t / duration;
            int k = (int)x;
            x -= k;
            apply(Eval(loopType == LoopType.Yoyo && (k & 1) == 1 ? 1 - x : x));
        }

        internal void Finish()
        {
            Begin();
            apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
            dead = true;
            if (onComplete == null) return;
            try { onComplete(); } catch (Exception e) { Debug.LogException(e); }
        }

        float Eval(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                default: return t * (2 - t);
            }
        }
    }

    public sealed class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        /// <summary>Kills the tweens whose target is this object; with complete they first jump to their end.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.dead || t.target != targetOrId) continue;
                n++;
                if (complete) t.Finish();
                t.dead = true;
            }
            return n;
        }

        internal static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.dead) continue;
                if (t.target is UnityEngine.Object o && o == null) t.dead = true;
                else t.Step(dt);
            }
            tweens.RemoveAll(t => t.dead);
        }

        internal static void Drop(DOTweenRunner r) { if (ReferenceEquals(runner, r)) tweens.Clear(); }

        /// <summary>A tween from get() (or from + end when relative) to end, written through set.</summary>
        internal static Tweener Make<T>(object target, float d, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp, Func<T, T, T> add = null)
        {
            var t = new Tweener { target = target, duration = d };
            T a = default, b = default;
            t.begin = () => { a = get(); b = t.relative && add != null ? add(a, end) : end; };
            t.apply = p => set(p == 1 ? b : lerp(a, b, p));
            return Add(t);
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
        void OnDestroy() => DOTween.Drop(this);
    }
}

namespace DG.Tweening.Plugins.Options
{
    // PlayerInfo imports this namespace; DOTween keeps its plugin option types here.
    public struct FloatOptions { }
}
