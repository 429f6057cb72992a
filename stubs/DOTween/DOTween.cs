// Stand-in for the DOTween plug-in (DG.Tweening): a local Y move over the given seconds of scaled
// time on the engine's frame loop, with DOTween's default ease (out-quad), and DOKill.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        internal Object target;
        float from, to, duration, elapsed;

        internal static Tweener MoveY(Transform target, float endValue, float duration)
        {
            Engine.Updated -= UpdateAll;
            Engine.Updated += UpdateAll;
            var tween = new Tweener { target = target, from = target.localPosition.y, to = endValue, duration = duration };
            running.Add(tween);
            return tween;
        }

        internal static int Kill(Object target) => running.RemoveAll(t => t.target == (object)target);

        static void UpdateAll()
        {
            foreach (var tween in running.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                var t = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                var transform = (Transform)tween.target;
                if (!transform || t >= 1f)
                    running.Remove(tween);
                if (transform)
                {
                    var position = transform.localPosition;
                    position.y = tween.from + (tween.to - tween.from) * (1f - (1f - t) * (1f - t));
                    transform.localPosition = position;
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Ignores complete: tweens stop where they stand, whereas DOTween with complete true first
        /// jumps them to their end.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => Tweener.Kill(target);

        /// <summary>
        /// Ignores snapping, which in DOTween rounds the moved value to whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Tweener.MoveY(target, endValue, duration);
    }
}
