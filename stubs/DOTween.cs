// Stand-in for DOTween (DG.Tweening): only the tweens that src/ starts. A tween moves its value
// linearly over its duration as the engine stand-in's frames pass, then calls onComplete once; a
// tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
    }

    public class Tweener
    {
        private static readonly List<Tweener> running = new List<Tweener>();

        public TweenCallback onComplete;

        private readonly Transform target;
        private readonly Vector3 from;
        private readonly Vector3 to;
        private readonly float duration;
        private readonly Action<Vector3> setter;
        private float elapsed;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, Action<Vector3> setter)
        {
            this.target = target;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.setter = setter;
            running.Add(this);
        }

        /// <summary>
        /// The ease is ignored in this stub, so every tween runs linearly; DOTween applies the
        /// given ease, and OutQuad by default.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tweener t in running.ToArray())
            {
                if (t.target.destroyed)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float k = Math.Min(1, t.elapsed / t.duration);
                t.setter(t.from + (t.to - t.from) * k);
                if (k >= 1)
                {
                    running.Remove(t);
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.localScale, endValue, duration, v => target.localScale = v);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.position, endValue, duration, v => target.position = v);
        }
    }
}
