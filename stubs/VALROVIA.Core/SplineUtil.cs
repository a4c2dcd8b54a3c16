// Stands in for the maker's math library: a Catmull-Rom spline through control points.
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.Core.Math
{
    public static class SplineUtil
    {
        /// <summary>Samples the curve through every control point about every step units, both ends included.</summary>
        public static List<Vector2> CreateSpline(List<Vector2> cps, float step)
        {
            var points = new List<Vector2>();
            int last = cps.Count - 1;
            for (int i = 0; i < last; i++)
            {
                Vector2 p0 = cps[Mathf.Max(i - 1, 0)], p1 = cps[i], p2 = cps[i + 1], p3 = cps[Mathf.Min(i + 2, last)];
                int n = Mathf.Max(1, Mathf.RoundToInt(Vector2.Distance(p1, p2) / step));
                for (int j = 0; j < n; j++)
                {
                    float t = (float)j / n, t2 = t * t, t3 = t2 * t;
                    points.Add(0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3));
                }
            }
            if (last >= 0) points.Add(cps[last]);
            return points;
        }
    }
}
