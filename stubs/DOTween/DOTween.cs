// A small working replacement of DOTween (DG.Tweening), written from the game's calls: tweens that change
// their targets over the frames' scaled time and run their OnComplete as they end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad, InQuad
    }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> update;
        internal Action onComplete;
        internal Ease ease;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        private static List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var start = getter();
            return Play(duration, t => setter(start + (endValue - start) * t));
        }

        public static void KillAll() => tweens.Clear();

        // update gets the eased progress, 0 to 1.
        internal static Tween Play(float duration, Action<float> update)
        {
            var tween = new Tween { duration = duration, update = update };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                var t = tween.elapsed >= tween.duration ? 1 : tween.elapsed / tween.duration;
                try
                {
                    tween.update?.Invoke(tween.ease == Ease.InQuad ? t * t : t * (2 - t));
                    if (t == 1 && tweens.Remove(tween))
                    {
                        tween.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    tweens.Remove(tween);
                    Host.Report(e);
                }
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback) => DOTween.Play(delay, null).OnComplete(callback);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tween DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.To(() => target.volume, v => target.volume = v, endValue, duration);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return DOTween.Play(duration, t => target.position = start + (endValue - start) * t);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            var start = target.localPosition;
            return DOTween.Play(duration, t => target.localPosition = new Vector3(target.localPosition.x, start.y + (endValue - start.y) * t, target.localPosition.z));
        }

        // Adds its move to whatever else moves the target, so two stack.
        public static Tween DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            var moved = Vector3.zero;
            return DOTween.Play(duration, t =>
            {
                target.localPosition += byValue * t - moved;
                moved = byValue * t;
            });
        }

        // Random offsets that fade out, then back where it was.
        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            var offset = Vector3.zero;
            return DOTween.Play(duration, t =>
            {
                var next = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (strength * (1 - t));
                target.localPosition += next - offset;
                offset = next;
            });
        }
    }
}
