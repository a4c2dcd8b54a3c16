/*
 * Draws a colored wire box; extents are half-sizes, so (1, 2, 1) draws 2×4×2.
 */
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class GizmoUtility
    {
        public static void DrawBox(Vector3 center, Vector3 extents, Color color)
        {
            Gizmos.color = color;
            Gizmos.DrawWireCube(center, extents * 2);
        }
    }
}
