using System.Collections;
using UnityEngine;
using VALROVIA.Core.Math;

namespace TalreLin.School.Utilities
{
    public static class AnimationUtils
    {
        /// <summary>
        /// Eases localScale from origin to target over duration, one ease per axis, ending at target.
        /// </summary>
        public static IEnumerator Scale(Transform transform, float origin, float target, float duration, Ease easeX, Ease easeY, Ease easeZ)
        {
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                float t = elapsed / duration, d = target - origin;
                transform.localScale = new Vector3(origin + d * easeX.Evaluate(t), origin + d * easeY.Evaluate(t), origin + d * easeZ.Evaluate(t));
                yield return null;
            }
            transform.localScale = new Vector3(target, target, target);
        }

        /// <summary>
        /// Eases the source's volume from origin to target over duration, ending at target.
        /// </summary>
        public static IEnumerator Fade(AudioSource source, float origin, float target, float duration, Ease ease)
        {
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                source.volume = origin + (target - origin) * ease.Evaluate(elapsed / duration);
                yield return null;
            }
            source.volume = target;
        }
    }
}
