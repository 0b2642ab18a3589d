// Stand-in for the DOTween tween library (DG.Tweening): sequences of intervals, callbacks and
// moves that play at once on game time, each step after the one before. A hidden
// DontDestroyOnLoad object updates them every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public abstract class Tween
    {
        internal float duration;

        // Called with the share of the duration played, from 0 to 1.
        internal abstract void play(float share);
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Vector3 end;
        Vector3 start;
        bool begun;

        internal Tweener(Transform target, Vector3 end, float duration)
        {
            this.target = target;
            this.end = end;
            this.duration = duration;
        }

        internal override void play(float share)
        {
            if (!begun)
            {
                begun = true;
                start = target.position;
            }
            target.position = start + (end - start) * share;
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float interval, Tween tween, TweenCallback callback)> steps = new List<(float, Tween, TweenCallback)>();
        readonly float startTime = UnityEngine.Time.time;
        float stepStart;
        int next;
        internal bool killed;

        public Sequence Append(Tween tween)
        {
            steps.Add((tween.duration, tween, null));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            steps.Add((interval, null, null));
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            steps.Add((0, null, callback));
            return this;
        }

        internal bool finished => next >= steps.Count;

        internal override void play(float share)
        {
            float elapsed = UnityEngine.Time.time - startTime;
            while (!killed && next < steps.Count)
            {
                (float interval, Tween tween, TweenCallback callback) = steps[next];
                try
                {
                    callback?.Invoke();
                    tween?.play(interval <= 0 ? 1 : Math.Min(1, (elapsed - stepStart) / interval));
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogWarning("a tween callback failed: " + e.Message);
                }
                if (elapsed + 1e-4f < stepStart + interval)
                {
                    return;
                }
                stepStart += interval;
                next++;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Sequence> sequences = new List<Sequence>();
        static GameObject updater;

        public static Sequence Sequence()
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(updater);
                updater.AddComponent<TweenUpdater>();
            }
            var sequence = new Sequence();
            sequences.Add(sequence);
            return sequence;
        }

        /// <summary>
        /// Kills every tween.
        /// </summary>
        public static void Clear(bool destroy)
        {
            // The destroy argument is ignored and sequences are only marked killed, unlike
            // DOTween, where Clear(true) also destroys its own object and resets its settings.
            foreach (Sequence sequence in sequences)
            {
                sequence.killed = true;
            }
            sequences.Clear();
        }
    }

    internal class TweenUpdater : MonoBehaviour
    {
        void Update()
        {
            foreach (Sequence sequence in DOTween.sequences.ToArray())
            {
                sequence.play(0);
                if (sequence.finished || sequence.killed)
                {
                    DOTween.sequences.Remove(sequence);
                }
            }
        }

        void OnDestroy()
        {
            DOTween.Clear(true);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => new Tweener(target, endValue, duration);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored and the tween returned unchanged, so every move here stays linear,
        /// unlike DOTween, which applies the chosen ease curve.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>
    /// The one type of the library in this namespace; the game only imports it.
    /// </summary>
    public class Path { }
}
