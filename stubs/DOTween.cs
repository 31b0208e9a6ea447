// Stand-in for DOTween (namespace DG.Tweening), which no registry here serves: a small working
// replacement with only the members that the game's code calls. Tweens play as frames pass, stepped
// by a behaviour of their own, and a tween whose target was destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// OutQuad is the ease of a tween that sets none.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InSine
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal Ease ease;
        internal int loops = 1;
        internal bool killed;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>
        /// -1 repeats it forever.
        /// </summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            this.onComplete = action;
            return this;
        }

        /// <summary>
        /// Plays seconds more of the tween; true once it has ended, complete or killed.
        /// </summary>
        internal abstract bool Step(float seconds);
    }

    /// <summary>
    /// Moves one value of a transform from where it stands when the tween starts to its end, or by
    /// its end where the tween is relative.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Transform target;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly float duration;
        private readonly bool relative;
        private Vector3 start;
        private Vector3 end;
        private float elapsed;
        private bool started;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, bool relative)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.relative = relative;
            DOTween.Play(this);
        }

        internal override bool Step(float seconds)
        {
            if (this.target.gameObject.destroyed)
            {
                this.killed = true;
                return true;
            }
            if (!this.started)
            {
                this.started = true;
                this.start = this.getter();
                this.end = this.relative ? this.start + this.end : this.end;
            }
            this.elapsed += seconds;
            bool done = this.elapsed >= this.duration;
            if (done && --this.loops != 0)
            {
                this.elapsed -= this.duration;
                done = false;
            }
            float t = done ? 1f : this.elapsed / this.duration;
            t = this.ease == Ease.InSine ? 1f - (float)Math.Cos(t * Math.PI / 2) : t * (2f - t);
            this.setter(this.start + (this.end - this.start) * t);
            return done;
        }
    }

    /// <summary>
    /// Plays its parts one after another, each callback in its place.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<object> parts = new List<object>();
        private int current;

        public Sequence Append(Tween tween)
        {
            DOTween.Nest(tween);
            this.parts.Add(tween);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            this.parts.Add(callback);
            return this;
        }

        internal override bool Step(float seconds)
        {
            for (; this.current < this.parts.Count; this.current++, seconds = 0f)
            {
                Tween tween = this.parts[this.current] as Tween;
                if (tween == null)
                {
                    ((TweenCallback)this.parts[this.current])();
                }
                else if (!tween.Step(seconds))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class DOTween
    {
        private static TweenRunner runner;

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            if (runner == null || runner.gameObject.destroyed)
            {
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            runner.tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// A tween put into a sequence plays only as its part.
        /// </summary>
        internal static void Nest(Tween tween)
        {
            runner.tweens.Remove(tween);
        }
    }

    /// <summary>
    /// Steps every playing tween once a frame and calls OnComplete for each one that completes.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            foreach (Tween tween in this.tweens.ToArray())
            {
                if (this.tweens.Contains(tween) && tween.Step(Time.deltaTime))
                {
                    this.tweens.Remove(tween);
                    if (!tween.killed)
                    {
                        tween.onComplete?.Invoke();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// LocalAxisAdd turns by endValue; Fast turns to it.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, mode == RotateMode.LocalAxisAdd);
        }

        /// <summary>
        /// The same as DOLocalRotate: the stand-in's transforms do not rotate their children.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOLocalRotate(target, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, false);
        }

        /// <summary>
        /// Snapping to whole numbers is not done here.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration, false);
        }
    }
}
