// Stand-in for DOTween (DG.Tweening): DOScale, DOMove and DOLocalRotate tweens that the engine's
// frame loop advances linearly, and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal Transform target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal TweenCallback onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float progress);

        internal static void Run(Tween tween)
        {
            running.Add(tween);
            // The engine clears its frame callbacks when the world is reset, so the handler is
            // added again with every new tween (removing it first keeps it there once).
            EngineHost.OnFrame -= Tick;
            EngineHost.OnFrame += Tick;
        }

        static void Tick()
        {
            foreach (var tween in running.ToArray())
            {
                // A tween whose transform was destroyed stops without completing.
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                try
                {
                    if (!tween.started)
                    {
                        // As in DOTween, the start value is taken on the tween's first update.
                        tween.started = true;
                        tween.Begin();
                    }
                    tween.elapsed += Time.deltaTime;
                    float progress = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                    tween.Apply(progress);
                    if (progress >= 1f)
                    {
                        running.Remove(tween);
                        if (tween.onComplete != null)
                        {
                            tween.onComplete();
                        }
                    }
                }
                catch (Exception exception)
                {
                    running.Remove(tween);
                    EngineHost.Report(exception);
                }
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweens one Vector3 of a transform from its value at the start to the end value.</summary>
    sealed class Vector3Tweener : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        readonly bool angles;
        Vector3 startValue;

        internal Vector3Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool angles)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.angles = angles;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float progress)
        {
            if (progress >= 1f)
            {
                setter(endValue);
                return;
            }
            Vector3 delta = endValue - startValue;
            if (angles)
            {
                // Each angle turns the short way round, as DOTween's default rotate mode does.
                delta = new Vector3(ShortAngle(delta.x), ShortAngle(delta.y), ShortAngle(delta.z));
            }
            setter(startValue + delta * progress);
        }

        static float ShortAngle(float degrees)
        {
            float angle = degrees % 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Start(new Vector3Tweener(target, () => target.localScale, value => target.localScale = value,
                new Vector3(endValue, endValue, endValue), duration, false));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new Vector3Tweener(target, () => target.position, value => target.position = value,
                endValue, duration, false));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new Vector3Tweener(target, () => target.localEulerAngles, value => target.localEulerAngles = value,
                endValue, duration, true));
        }

        static Tweener Start(Tweener tween)
        {
            Tween.Run(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
