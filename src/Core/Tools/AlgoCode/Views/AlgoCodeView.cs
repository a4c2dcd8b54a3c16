/*
 * Root of a displayed program: it stores the code text and, on SetCode, rebuilds its child views
 * from the parsed expression. The rebuild uses AlgoCodeViewBuilder, a definition library and the
 * Zenject-injected instantiator, and raises OnRefreshed afterwards. It can build automatically on
 * Start, and it uses one container both as its action container and for every child.
 */
using TalreLin.School.Core.Tools.AlgoCode.Views.Definition;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeView : AlgoCodeNodeView, IAlgoCodeNodeActionContainer
    {
        public delegate void AlgoCodeViewEventHandler(AlgoCodeView view);

        [HeaderAttribute("Code")] [SerializeField] [TextArea(1, 30)]
        private string codeExpression;

        [SerializeField] private bool codeBuildOnStart;

        [SerializeField] private AlgoCodeViewDefinitionLibrary viewLibrary;

        /// <summary>
        /// Filled by Zenject; the builder instantiates prefabs through it so their injected fields
        /// are set.
        /// </summary>
        [Inject] private IInstantiator instantiator;

        [SerializeField] private RectTransform container;

        public virtual RectTransform Container => container;

        public RectTransform ActionContainer => Container;

        /// <summary>
        /// Counts every child transform, whether or not it holds a node view.
        /// </summary>
        public int ChildrenCount => ActionContainer.childCount;

        public RectTransform GetContainer(int index)
        {
            return ActionContainer;
        }

        public event AlgoCodeViewEventHandler OnRefreshed;

        public override void Start()
        {
            base.Start();
            if (codeBuildOnStart)
            {
                SetCode(codeExpression);
            }
        }

        public void SetCode(string expressionCode, AlgoCodeViewBuilder.AlgoCodeViewBuilderCallback onCreateNode = null)
        {
            // The raw text is stored; only the escaped copy goes to the parser.
            this.codeExpression = expressionCode;
            SetCode(new valrovia.Expressions.Expression(AlgoCodeUtility.Escape(expressionCode)), onCreateNode);
        }

        public void SetCode(valrovia.Expressions.Expression expression,
            AlgoCodeViewBuilder.AlgoCodeViewBuilderCallback onCreateNode = null)
        {
            // Build clears the old children and forces a layout rebuild before OnRefreshed is
            // raised.
            new AlgoCodeViewBuilder(this, viewLibrary, expression, instantiator, onCreateNode).Build();
            OnRefreshed?.Invoke(this);
        }
    }
}
