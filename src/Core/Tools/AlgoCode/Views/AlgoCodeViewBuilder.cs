/*
 * Walks a parsed expression as a visitor and creates one prefab view for each function or operand
 * that has a definition. Each view is nested in the container its enclosing view selects. Build
 * clears the root's old children, pushes the root view as the current parent, visits the tree and
 * then forces a layout rebuild. Functions named Do or Sequence map onto the root view itself
 * instead of a new prefab. Binary and unary operators are not supported.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Core.Tools.AlgoCode.Views.Definition;
using UnityEngine;
using UnityEngine.UI;
using valrovia.Expressions;
using Zenject;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public class AlgoCodeViewBuilder : IExpressionVisitor
    {
        public delegate void AlgoCodeViewBuilderCallback(ExpressionNode node, AlgoCodeNodeView view);

        public const string DoToken = "Do";

        public const string SequenceToken = "Sequence";

        public const string ValueToken = "Value";

        private readonly AlgoCodeView rootView;

        private readonly AlgoCodeViewDefinitionLibrary viewDefinitionLibrary;

        private readonly Expression expression;

        private readonly IInstantiator instantiator;

        private readonly AlgoCodeViewBuilderCallback onCreate;

        private readonly Stack<ExpressionNode> nodeStack;

        /// <summary>
        /// The top of this stack is the view that receives the next child; Build puts the root view
        /// at the bottom.
        /// </summary>
        private readonly Stack<AlgoCodeNodeView> viewNodeStack;

        public AlgoCodeViewBuilder(AlgoCodeView rootView, AlgoCodeViewDefinitionLibrary viewDefinitionLibrary,
            Expression expression, IInstantiator instantiator, AlgoCodeViewBuilderCallback onCreate = null)
        {
            this.rootView = rootView;
            this.viewDefinitionLibrary = viewDefinitionLibrary;
            this.expression = expression;
            this.instantiator = instantiator;
            this.onCreate = onCreate;
            nodeStack = new Stack<ExpressionNode>();
            viewNodeStack = new Stack<AlgoCodeNodeView>();
        }

        public void Visit(Expression expression)
        {
            // Entry point reached through expression.Accept in Build; it hands over to the root
            // node.
            expression.Root.Accept(this);
        }

        public void Visit(ExpressionOperand o)
        {
            Token token = o.Token;

            // Identifiers look up a definition by their own text, while any other token type uses
            // the "Value" definition; for example, the 1 in Delay(1) gets the Value view.
            string definitionName = token.Type == TokenType.Identifier ? token.Text : ValueToken;

            AlgoCodeNodeViewDefinition viewDefinition = viewDefinitionLibrary.GetDefinition(definitionName);

            // An operand with no definition gets no view.
            if (!viewDefinition)
            {
                return;
            }

            // The GetContainer extension passes the parent's ChildrenCount, so parents that choose
            // by how full they are can place the new view.
            IAlgoCodeNodeContainer parent = viewNodeStack.Peek() as IAlgoCodeNodeContainer;

            AlgoCodeNodeView nodeView = instantiator.InstantiatePrefabForComponent<AlgoCodeNodeView>(viewDefinition.Prefab,
                parent.GetContainer());

            if (nodeView is IAlgoCodeTokenDisplayer displayer)
            {
                displayer.TokenText = token.Text;
            }

            // Every initializer component on the definition gets the new view; an image
            // definition, for instance, sets the sprite and tint.
            foreach (IAlgoCodeNodeViewInitializer initializer in viewDefinition.GetComponents<IAlgoCodeNodeViewInitializer>())
            {
                initializer.Initialize(nodeView);
            }
            
            // Runs after the view is initialized, so the caller can map each expression node to
            // its view.
            onCreate?.Invoke(o, nodeView);
        }

        public void Visit(ExpressionBinaryOperator binary)
        {
            // Any binary operator, such as in Even(1+1), makes Build throw.
            throw new NotSupportedException();
        }

        public void Visit(ExpressionUnaryOperator unary)
        {
            throw new NotSupportedException();
        }

        public void Visit(ExpressionFunction function)
        {
            Token token = function.Token;

            bool isRoot = IsRoot(token);

            AlgoCodeNodeViewDefinition def = viewDefinitionLibrary.GetDefinition(token.Text);

            // A non-root function with no definition gets no view, nor do its arguments.
            if (!isRoot && !def)
            {
                return;
            }

            // The test depends only on the token text, so a Do or Sequence nested at any depth
            // also maps to the root view, and its arguments are placed in the root.
            IAlgoCodeNodeContainer container = isRoot ? rootView : viewNodeStack.Peek() as IAlgoCodeNodeContainer;
            AlgoCodeNodeView nodeView = isRoot
                ? rootView
                : instantiator.InstantiatePrefabForComponent<AlgoCodeNodeView>(def.Prefab,
                    container.GetContainer());

            // Pushed before the arguments are visited so they nest under this view, and popped
            // once they are done.
            nodeStack.Push(function);
            viewNodeStack.Push(nodeView);

            nodeView.Token = token.Text;

            if (nodeView is IAlgoCodeTokenDisplayer displayer)
            {
                displayer.TokenText = token.Text;
            }

            // A root function may have no definition, so initializers run only when one exists.
            if (def)
            {
                foreach (IAlgoCodeNodeViewInitializer initializer in def.GetComponents<IAlgoCodeNodeViewInitializer>())
                {
                    initializer.Initialize(nodeView);
                }
            }
            
            onCreate?.Invoke(function, nodeView);

            foreach (ExpressionNode arg in function.Args)
            {
                arg.Accept(this);
            }

            viewNodeStack.Pop();
            nodeStack.Pop();
        }

        private static bool IsRoot(Token token)
        {
            // The match ignores case, so "sequence" or "DO" also count as root.
            return token.Text.Equals(DoToken, StringComparison.InvariantCultureIgnoreCase) ||
                   token.Text.Equals(SequenceToken, StringComparison.InvariantCultureIgnoreCase);
        }
        
        public void Build()
        {
            nodeStack.Clear();
            viewNodeStack.Clear();
            
            // Unity's Destroy takes effect after the current frame's update, so these children
            // still exist while the tree is visited and laid out below.
            foreach (Transform child in rootView.ActionContainer)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            // The root is pushed so that top-level operands have a parent to peek.
            viewNodeStack.Push(rootView);
            expression.Accept(this);
            // Computes sizes immediately, so composite views size their grids from the new
            // children before OnRefreshed fires.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rootView.RectTransform);
            nodeStack.Clear();
            viewNodeStack.Clear();
        }
    }
}
