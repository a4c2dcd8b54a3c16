/*
 * Action view with an extra slot for a variable: while it has no children, a new child goes to the
 * variable container, and after that children go to the parameter container.
 */
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeSetVariableView : AlgoCodeActionView, IAlgoCodeNodeContainer
    {
        [SerializeField] private RectTransform variableContainer;

        /// <summary>
        /// Sums the node views in the parameter and variable containers, which is what GetContainer
        /// tests against zero.
        /// </summary>
        public override int ChildrenCount => base.ChildrenCount + this.GetChildren<AlgoCodeNodeView>(variableContainer).Count();

        public RectTransform GetContainer(int index)
        {
            if (ChildrenCount == 0)
            {
                return variableContainer;
            }

            return ParameterContainer;
        }
    }
}
