/*
 * Shows an action that holds nested actions in a DynamicGridLayout, besides its parameter slots.
 * It takes part in Unity's layout passes, where only the vertical steps do work: they size the
 * grid element and the action grid's rows from the recursive count of actions beneath this view.
 * New children fill the parameter container up to parameterCount, and any further children go to
 * the action container.
 */
using System.Linq;
using TalreLin.School.Activities.AlgoBot_Sandbox;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeActionCompositeView : AlgoCodeActionView, IAlgoCodeNodeActionContainer, ILayoutElement, ILayoutSelfController
    {
        [SerializeField] private DynamicGridLayout actionContainer;

        [SerializeField] private int parameterCount = 1;

        [SerializeField] private GridElement gridElement;

        public RectTransform ActionContainer
        {
            get { return actionContainer.transform as RectTransform; }
        }

        public int ActionCount
        {
            get { return ActionContainer.transform.childCount; }
        }

        /// <summary>
        /// Counts node views in both the parameter container (via base) and the action container.
        /// </summary>
        public override int ChildrenCount => base.ChildrenCount + GetChildren<AlgoCodeNodeView>(ActionContainer).Count();

        /// <summary>
        /// The index is ignored. With parameterCount 1 and one node view already in the parameter
        /// container, the next child goes to the action container.
        /// </summary>
        public override RectTransform GetContainer(int index)
        {
            if (GetChildren<IAlgoCodeNodeView>(ParameterContainer).Count() < parameterCount)
            {
                return ParameterContainer;
            }

            return ActionContainer;
        }

        public void CalculateLayoutInputHorizontal()
        {
        }

        public void CalculateLayoutInputVertical()
        {
            // One row for this action plus one per nested action. For example, two plain actions
            // and a composite holding one action give 1 + 1 + (1 + 1) = 4, so Size is (1, 5).
            gridElement.Size = new Vector2Int(1, this.GetRecursiveActionCount() + 1);
        }

        /// <summary>
        /// These get-only layout properties are never assigned in this class, so they report
        /// default zeros to the layout system.
        /// </summary>
        public float minWidth { get; }
        public float preferredWidth { get; }
        public float flexibleWidth { get; }
        public float minHeight { get; }
        public float preferredHeight { get; }
        public float flexibleHeight { get; }
        public int layoutPriority { get; }

        public void SetLayoutHorizontal()
        {
        }

        public void SetLayoutVertical()
        {
            // Rows equal the recursive action count without the extra row added to the grid
            // element size.
            actionContainer.Rows = this.GetRecursiveActionCount();
        }
    }
}
