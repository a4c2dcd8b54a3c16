/*
 * Moves extra background layers in step with a ScrollRect to give a parallax effect. Init records
 * each layer's current anchored position as its scroll-zero base and a travel factor from the
 * reference layer's height and that layer's speed. Update polls the normalized scroll position
 * and, when it changes, ChangeValue shifts every layer along the scroll axis. otherGroundSpeeds
 * needs at least as many entries as otherGrounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Navigation
{
    public class ParallaxHandler : MonoBehaviour
    {
        public enum ScrollingDirection { Vertical, Horizontal }

        [SerializeField]
        [Tooltip("Choose weither we need horizontal or vertical scrolling")]
        private ScrollingDirection scrollDirection;

        [SerializeField]
        [Tooltip("The ScrollRect that is used for the scrolling")]
        private ScrollRect scroller;

        [SerializeField]
        [Tooltip("The reference ground (speed factor is 1 which means it is the one defined in the Scroller)")]
        private RectTransform referenceGround;

        [SerializeField]
        [Tooltip("The nearest ground (speed factor multiply the speed of the reference plane).\nMust be non empty.")]
        private List<RectTransform> otherGrounds;

        [Range(-2f, 2f)]
        [Tooltip("Speed factor for each ground (multiplying reference plane speed)\nBetween 0 and 1 means lower speed thus farther.\nBetween 1 and 4 means higher speed thus nearer.\nMust be non empty.")]
        [SerializeField]
        private List<float> otherGroundSpeeds;

        /// <summary>
        /// Base positions captured at Init, treated as the layout at normalized scroll 0.
        /// </summary>
        private List<Vector2> posAt0ForGrounds;
        private List<float> mobilityFactors;

        private float lastScrollPos;
        private float lastEditorScroll;

        private Vector2 GetAxis() => (scrollDirection == ScrollingDirection.Vertical) ? Vector2.up : Vector2.right;
        private float GetScrollPosition() => (scrollDirection == ScrollingDirection.Vertical) ? scroller.verticalNormalizedPosition : scroller.horizontalNormalizedPosition;

        private void Start() => Init();

        public void Init()
        {
            posAt0ForGrounds = new List<Vector2>(otherGrounds.Count);
            mobilityFactors = new List<float>(otherGrounds.Count);

            float gHeight = referenceGround.rect.height; // We only use the height but we could use width if we use horizontal scrolling.

            for (int i = 0; i < otherGrounds.Count; i++)
            {
                // Travel over the full scroll range, e.g. height 1000 and speed 0.5 give 500
                // units.
                mobilityFactors.Add(gHeight * otherGroundSpeeds[i]);
                posAt0ForGrounds.Add(otherGrounds[i].anchoredPosition);
            }

            lastScrollPos = GetScrollPosition();
        }

        private void Update()
        {
            float currentScrollPosition = GetScrollPosition();
            // Layers move only on frames where the normalized position changed.
            if (currentScrollPosition != lastScrollPos)
                ChangeValue(currentScrollPosition);
        }

        public void ChangeValue(float scrollingPosition)
        {
            lastScrollPos = scrollingPosition;

            for (int i = 0; i < mobilityFactors.Count; i++)
            {
                // Offset is position times factor along the axis, e.g. 0.3 with factor 500 moves
                // the layer 150 units from its base.
                otherGrounds[i].anchoredPosition = posAt0ForGrounds[i] + (scrollingPosition * mobilityFactors[i] * GetAxis());
            }
        }
    }
}
