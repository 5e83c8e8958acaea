// Stand-in for DOTween (DG.Tweening): each tween takes its value from where it is to the end value over its
// duration, frame by frame, then calls OnComplete; a hidden MonoBehaviour runs the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Func<Action<float>> start;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent runner;
        private static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>
        /// start runs on the tween's first frame and returns the setter for a progress from 0 to 1.
        /// </summary>
        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, start = start };
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.apply == null)
                {
                    tween.apply = tween.start();
                }
                tween.elapsed += Time.deltaTime;
                // Progress runs linearly from the start value to the end value. DOTween's own
                // tweens default to Ease.OutQuad, so mid-tween values here differ from DOTween's.
                float progress = tween.duration > 0 ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1;
                tween.apply(progress);
                if (progress >= 1)
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return DOTweenComponent.Add(t, duration, () => { float from = t.position.x; return k => t.position = new Vector3(Mathf.Lerp(from, endValue, k), t.position.y, t.position.z); });
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTweenComponent.Add(t, duration, () => { float from = t.position.y; return k => t.position = new Vector3(t.position.x, Mathf.Lerp(from, endValue, k), t.position.z); });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return DOTweenComponent.Add(t, duration, () => { float from = t.localPosition.x; return k => t.localPosition = new Vector3(Mathf.Lerp(from, endValue, k), t.localPosition.y, t.localPosition.z); });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return DOTweenComponent.Add(t, duration, () => { float from = t.localPosition.y; return k => t.localPosition = new Vector3(t.localPosition.x, Mathf.Lerp(from, endValue, k), t.localPosition.z); });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTweenComponent.Add(t, duration, () => { Vector3 from = t.localScale; return k => t.localScale = Vector3.Lerp(from, endValue, k); });
        }

        /// <summary>
        /// The mode argument is ignored, and every rotation slerps by the shortest path to
        /// Euler(endValue). In DOTween, FastBeyond360 can turn past 360 degrees, and the axis-add
        /// modes add endValue to the current rotation.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTweenComponent.Add(t, duration, () => { Quaternion from = t.rotation; return k => t.rotation = Quaternion.Slerp(from, Quaternion.Euler(endValue), k); });
        }

        /// <summary>
        /// Moves the local position about its start, less as it ends, and leaves it at the start.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10)
        {
            // vibrato is ignored and a new random offset is drawn every frame, so the shake rate
            // follows the frame rate, not vibrato as in DOTween.
            return DOTweenComponent.Add(t, duration, () => { Vector3 from = t.localPosition; return k => t.localPosition = from + Vector3.Scale(UnityEngine.Random.insideUnitSphere, strength) * (1 - k); });
        }

        public static Tweener DOShakeRotation(this Camera camera, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Transform t = camera.transform;
            // vibrato, randomness and fadeOut are ignored. The shake always fades out, even when
            // fadeOut is false.
            return DOTweenComponent.Add(camera, duration, () => { Quaternion from = t.localRotation; return k => t.localRotation = from * Quaternion.Euler(Vector3.Scale(UnityEngine.Random.insideUnitSphere, strength) * (1 - k)); });
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTweenComponent.Add(image, duration, () => { Color from = image.color; return k => image.color = Color.Lerp(from, endValue, k); });
        }

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            return DOTweenComponent.Add(group, duration, () => { float from = group.alpha; return k => group.alpha = Mathf.Lerp(from, endValue, k); });
        }
    }
}
