// Stands in for the account services' UI helper that puts a RectTransform on an object inside a parent.
using UnityEngine;

namespace TalreLin.AccountServices
{
    public enum RectTransformAnchorPosition { FillParent }

    public enum RectTransformPivotPosition { Center }

    public static class RectTransformExtensions
    {
        /// <summary>FillParent stretches over the parent; Center puts the pivot in the middle.</summary>
        public static RectTransform AddRectransform(this GameObject go, RectTransform parent, RectTransformAnchorPosition anchor = RectTransformAnchorPosition.FillParent, RectTransformPivotPosition pivot = RectTransformPivotPosition.Center)
        {
            RectTransform rt = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.pivot = new Vector2(0.5f, 0.5f);
            return rt;
        }
    }
}
