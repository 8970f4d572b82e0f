// Stand-in for DOTween (DG.Tweening), a small working replacement, not Demigiant's code: the
// transform tweens that the scripts in src/ call, run over game time by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, InOutQuad, OutBounce, OutElastic }

    public enum RotateMode { Fast, LocalAxisAdd }

    public enum AxisConstraint { None, X }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal static readonly List<Tweener> active = new List<Tweener>();
        readonly Transform target;
        readonly float duration;
        readonly Func<Tweener, Action<float>> begin;
        Action<float> apply;
        float elapsed;
        internal bool relative;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        // begin reads the start value on the first step and gives what sets the value at an eased 0..1.
        internal Tweener(Transform target, float duration, Func<Tweener, Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            active.Add(this);
        }

        public Tweener SetRelative()
        {
            relative = true;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal static void StepAll(float dt)
        {
            foreach (Tweener t in active.ToArray()) t.Step(dt);
        }

        void Step(float dt)
        {
            if (target.destroyed)
            {
                active.Remove(this);
                return;
            }
            apply ??= begin(this);
            elapsed += dt;
            bool done = elapsed >= duration - 1e-4f;
            apply(done ? 1 : Evaluate(elapsed / duration));
            if (done)
            {
                active.Remove(this);
                onComplete?.Invoke();
            }
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                case Ease.OutElastic:
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * 2 * MathF.PI / 3) + 1;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => new Tweener(t, duration, tween =>
        {
            Vector3 start = t.position, end = tween.relative ? start + endValue : endValue;
            return k => t.position = start + (end - start) * k;
        });

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) => new Tweener(t, duration, tween =>
        {
            Vector3 start = t.localPosition, end = tween.relative ? start + endValue : endValue;
            return k => t.localPosition = start + (end - start) * k;
        });

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) => new Tweener(t, duration, tween =>
        {
            float start = t.localPosition.x, end = tween.relative ? start + endValue : endValue;
            return k => t.localPosition = new Vector3(start + (end - start) * k, t.localPosition.y, t.localPosition.z);
        });

        // Relative, or LocalAxisAdd: turns by endValue about the object's own axes; else to endValue the short way.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(t, duration, tween =>
            {
                Quaternion start = t.localRotation, end = Quaternion.Euler(endValue);
                if (tween.relative || mode == RotateMode.LocalAxisAdd) return k => t.localRotation = start * Quaternion.Euler(endValue * k);
                return k => t.localRotation = Quaternion.SlerpUnclamped(start, end, k);
            });

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration) => new Tweener(t, duration, tween =>
        {
            Quaternion start = t.rotation, end = tween.relative ? start * endValue : endValue;
            return k => t.rotation = Quaternion.SlerpUnclamped(start, end, k);
        });

        // Turns the object's forward towards a world point; AxisConstraint.X turns it about its x axis alone.
        public static Tweener DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None) =>
            new Tweener(t, duration, tween =>
            {
                Vector3 d = towards - t.position, now = t.eulerAngles;
                float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI;
                float yaw = MathF.Atan2(d.x, d.z) * 180 / MathF.PI;
                Quaternion start = t.rotation;
                Quaternion end = axisConstraint == AxisConstraint.X ? Quaternion.Euler(pitch, now.y, now.z) : Quaternion.Euler(pitch, yaw, 0);
                return k => t.rotation = Quaternion.SlerpUnclamped(start, end, k);
            });
    }
}
