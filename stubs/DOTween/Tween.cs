// Replacement for DOTween (not the library itself), written from how the game calls it: tweens on
// transforms and materials that a MonoBehaviour of its own advances every frame in scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InCubic,
        OutBack
    }

    public enum RotateMode
    {
        LocalAxisAdd
    }

    public class Tween
    {
        readonly float duration;
        readonly System.Action<float> apply;
        float elapsed;
        Ease ease = Ease.OutQuad;
        bool complete;

        // apply takes the eased progress, 0 at the start and 1 at the end.
        internal Tween(float duration, System.Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // A coroutine that yields on it resumes once the tween has ended.
        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitWhile(() => !complete);
        }

        // Returns false once the tween has reached its end value.
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            apply(t >= 1 ? 1 : Eased(t));
            complete = t >= 1;
            return !complete;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutBack:
                    // Overshoots by about 10 % and settles back on the end value.
                    const float overshoot = 1.70158f;
                    float u = t - 1;
                    return 1 + (overshoot + 1) * u * u * u + overshoot * u * u;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    // Advances every running tween once a frame; the engine plays it as any other behaviour.
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.Advance(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            return new Tween(duration, t =>
            {
                Vector3 p = start + (endValue - start) * t;
                target.position = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)) : p;
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tween(duration, t => target.localScale = start + (endValue - start) * t);
        }

        // LocalAxisAdd: turns by the given angles about the object's own axes, on top of where it
        // stands.
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = target.localRotation;
            return new Tween(duration, t => target.localRotation = start * Quaternion.Euler(endValue * t));
        }

        // Swings about the start position, vibrato times, each swing smaller; the swings the
        // other way are scaled by elasticity. Ends where it started.
        public static Tween DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = target.position;
            return new Tween(duration, t =>
            {
                float swing = Mathf.Sin(t * vibrato * Mathf.PI) * (1 - t);
                target.position = start + punch * (swing < 0 ? swing * elasticity : swing);
            });
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            Color start = target.color;
            return new Tween(duration, t => target.color = Color.Lerp(start, endValue, t));
        }
    }
}
