// Stand-in for DOTween (DG.Tweening): the rigidbody rotation tween, run by the player loop in
// scaled time, calling back once when it ends; like the physics move it stands for, it does not
// turn a body whose rotation is frozen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        Rigidbody2D body;
        float from;
        float to;
        float duration;
        float elapsed;
        TweenCallback onComplete;

        internal Tween(Rigidbody2D body, float to, float duration)
        {
            this.body = body;
            from = body.rotation;
            this.to = to;
            this.duration = duration;
            running.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal static void Tick()
        {
            foreach (Tween tween in running.ToList())
            {
                tween.elapsed += Time.deltaTime;
                // Moves the rotation as the physics would: not while the body's rotation is frozen.
                if (!tween.body.freezeRotation)
                {
                    tween.body.rotation = Mathf.Lerp(tween.from, tween.to, tween.elapsed / tween.duration);
                }
                if (tween.elapsed >= tween.duration)
                {
                    running.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Turns the body from its angle now to endValue degrees over duration seconds.
        /// </summary>
        public static Tween DORotate(this Rigidbody2D target, float endValue, float duration)
        {
            return new Tween(target, endValue, duration);
        }
    }
}
