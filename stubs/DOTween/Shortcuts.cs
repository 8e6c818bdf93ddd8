// Stand-in for DOTween's shortcut extensions (DG.Tweening): DO... tweens on Transform, RectTransform, CanvasGroup,
// Image, SpriteRenderer and LineRenderer, shakes, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random rng = new System.Random(0);

        internal static float F(float a, float b, float p) => a + (b - a) * p;
        internal static Vector3 V(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        internal static Color C(Color a, Color b, float p) => new Color(F(a.r, b.r, p), F(a.g, b.g, p), F(a.b, b.b, p), F(a.a, b.a, p));

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        /// <summary>
        /// snapping is ignored here, whereas DOTween rounds the tweened values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Make(target, duration, () => target.position, v => target.position = v, endValue, V, (a, b) => a + b);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOTween.Make(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), V, (a, b) => a + b);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => DOTween.Make(target, duration, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, F, (a, b) => a + b);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => DOTween.Make(target, duration, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, F, (a, b) => a + b);

        /// <summary>Euler rotation; WorldAxisAdd turns by endValue around the world axes; Fast here does not take the shortest path.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = new Tweener { target = target, duration = duration };
            Quaternion q0 = default;
            Vector3 a = default, b = default;
            t.begin = () => { q0 = target.rotation; a = target.eulerAngles; b = t.relative ? a + endValue : endValue; };
            t.apply = p =>
            {
                if (mode == RotateMode.WorldAxisAdd) target.rotation = Quaternion.Euler(endValue * p) * q0;
                else target.eulerAngles = p == 1 ? b : V(a, b, p);
            };
            return DOTween.Add(t);
        }

        /// <summary>
        /// snapping is ignored here, unlike DOTween, which rounds the shaken position to whole
        /// numbers.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Shake(target, duration, strength, vibrato, randomness, fadeOut, false);

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(target, duration, strength, vibrato, randomness, fadeOut, true);

        /// <summary>
        /// Moves (or turns) the local position (rotation) through vibrato points a second, each roughly opposite the
        /// last within randomness degrees, shrinking to nothing when fadeOut; it ends exactly where it started.
        /// </summary>
        static Tweener Shake(Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut, bool rotation)
        {
            var t = new Tweener { target = target, duration = duration, ease = Ease.Linear };
            Vector3 p0 = default;
            Quaternion q0 = default;
            Vector3[] pts = null;
            t.begin = () =>
            {
                p0 = target.localPosition;
                q0 = target.localRotation;
                int n = Math.Max(2, (int)(vibrato * duration));
                pts = new Vector3[n + 1];
                double ang = rng.NextDouble() * 360;
                for (int i = 1; i < n; i++)
                {
                    ang += 180 + (rng.NextDouble() * 2 - 1) * randomness;
                    float s = strength * (fadeOut ? 1 - (float)i / n : 1);
                    pts[i] = new Vector3((float)Math.Cos(ang * Math.PI / 180) * s, (float)Math.Sin(ang * Math.PI / 180) * s, 0);
                }
            };
            t.apply = p =>
            {
                float x = p * (pts.Length - 1);
                int i = Math.Min((int)x, pts.Length - 2);
                Vector3 o = V(pts[i], pts[i + 1], x - i);
                if (rotation) target.localRotation = p >= 1 ? q0 : q0 * Quaternion.Euler(o);
                else target.localPosition = p >= 1 ? p0 : p0 + o;
            };
            return DOTween.Add(t);
        }

        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
            => DOTween.Make(target, duration, () => startValue, c => { target.startColor = c.ca; target.endColor = c.cb; }, endValue,
                (a, b, p) => new Color2(C(a.ca, b.ca, p), C(a.cb, b.cb, p)));
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => DOTween.Make(target, duration, () => target.color, c => target.color = c, endValue, ShortcutExtensions.C);
    }

    public static class ShortcutExtensions46
    {
        /// <summary>
        /// snapping is ignored here; DOTween would round the x value to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => DOTween.Make(target, duration, () => target.anchoredPosition.x, x => { var v = target.anchoredPosition; v.x = x; target.anchoredPosition = v; }, endValue, ShortcutExtensions.F, (a, b) => a + b);

        /// <summary>
        /// snapping is ignored here; DOTween would round the y value to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => DOTween.Make(target, duration, () => target.anchoredPosition.y, y => { var v = target.anchoredPosition; v.y = y; target.anchoredPosition = v; }, endValue, ShortcutExtensions.F, (a, b) => a + b);

        /// <summary>
        /// No add function is given, so SetRelative has no effect here, while DOTween adds endValue
        /// to the starting alpha.
        /// </summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.Make(target, duration, () => target.alpha, a => target.alpha = a, endValue, ShortcutExtensions.F);

        public static Tweener DOColor(this Image target, Color endValue, float duration)
            => DOTween.Make(target, duration, () => target.color, c => target.color = c, endValue, ShortcutExtensions.C);
    }
}
