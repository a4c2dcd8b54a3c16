/*
 * Shows an action with its token in a Text label and puts every child into one parameter
 * container. ChildrenCount and GetContainer are virtual, so subclasses can add containers and
 * change where children go.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeActionView : AlgoCodeNodeView, IAlgoCodeParameterContainer, IAlgoCodeTokenDisplayer
    {
        [SerializeField] private Text action;
        [SerializeField] private RectTransform parametersContainer;

        public string TokenText
        {
            get { return action.text; }
            set { action.text = value; }
        }

        public virtual int ChildrenCount
        {
            get
            {
                return this.GetChildren<AlgoCodeNodeView>(parametersContainer).Count();
            }
        }

        /// <summary>
        /// The index is unused; every child is placed in the parameters container.
        /// </summary>
        public virtual RectTransform GetContainer(int index)
        {
            return parametersContainer;
        }

        public RectTransform ParameterContainer => parametersContainer;
    }
}
