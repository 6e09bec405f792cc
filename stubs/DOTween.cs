// Stand-in for DOTween (DG.Tweening), the tweening library: a small working replacement for the
// one tween the scripts use. Its tweens advance in the Update of a host object that the first
// tween adds to the scene, so they move with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        InOutSine
    }

    public class Tweener
    {
        internal readonly Transform target;
        internal readonly Vector3 from;
        internal readonly Vector3 to;
        internal readonly float startTime;
        internal readonly float duration;
        internal TweenCallback onComplete;

        internal Tweener(Transform target_, Vector3 to_, float duration_)
        {
            target = target_;
            from = target_.localPosition;
            to = to_;
            startTime = Time.timeSinceLevelLoad;
            duration = duration_;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// InOutSine, the one ease the scripts set, is the curve that Advance follows.
        /// </summary>
        public Tweener SetEase(Ease ease_)
        {
            return this;
        }

        /// <summary>
        /// Moves the target to where it is at this time; false once it has arrived.
        /// </summary>
        internal bool Advance()
        {
            float t = Math.Min(1, (Time.timeSinceLevelLoad - startTime) / duration);
            float eased = (1 - (float)Math.Cos(Math.PI * t)) / 2;
            target.localPosition = new Vector3(Mathf.Lerp(from.x, to.x, eased), Mathf.Lerp(from.y, to.y, eased), Mathf.Lerp(from.z, to.z, eased));
            if (t < 1)
            {
                return true;
            }
            onComplete?.Invoke();
            return false;
        }
    }

    class TweenHost : MonoBehaviour
    {
        internal static TweenHost instance;
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.Advance())
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            if (null == TweenHost.instance)
            {
                TweenHost.instance = new GameObject("[DOTween]").AddComponent<TweenHost>();
            }
            var tween = new Tweener(target, endValue, duration);
            TweenHost.instance.tweens.Add(tween);
            return tween;
        }
    }
}
