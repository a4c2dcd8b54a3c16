/*
 * Stores four serializable float edge values, top, bottom, left and right, which the constructor
 * sets together.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Stickers.Views.Desktop
{
    [Serializable]
    public class BoundsPercentage
    {
        public float top, bottom, left, right;

        /// <summary>
        /// Each access returns a new instance with top and right at float.MaxValue and bottom and
        /// left at float.MinValue.
        /// </summary>
        public static BoundsPercentage Unbounded => new BoundsPercentage(float.MaxValue, float.MinValue, float.MinValue, float.MaxValue);

        public BoundsPercentage(float top, float bottom, float left, float right)
        {
            this.top = top;
            this.bottom = bottom;
            this.left = left;
            this.right = right;
        }
    }
}
