// Stands in for the maker's easing curves (VALROVIA.Core.Math.Ease).
using System;

namespace VALROVIA.Core.Math
{
    public enum Ease { QUAD_IN_OUT, QUAD_IN, OutBounce, OutQuad }

    public static class EaseExtensions
    {
        public static float Evaluate(this Ease ease, float t)
        {
            t = System.Math.Clamp(t, 0f, 1f);
            switch (ease)
            {
                case Ease.QUAD_IN: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.QUAD_IN_OUT: return t < .5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + .75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + .9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + .984375f;
            }
        }
    }
}
