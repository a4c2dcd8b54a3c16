using System.Collections.Generic;
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Turns a parsed expression into nodes, each function through the library's builder of its
    /// name. Values are evaluated in the context when the node is built.
    /// </summary>
    public class AlgoBuilder
    {
        private readonly Expression expression;
        private readonly AlgoNodeBuilderLibrary library;

        public AlgoBuilder(Expression expression, AlgoNodeBuilderLibrary library, EvaluationContext context)
        {
            this.expression = expression;
            this.library = library;
            Context = context;
        }

        public EvaluationContext Context { get; }

        /// <summary>
        /// A root that is not a sequence is wrapped in one.
        /// </summary>
        public SequenceNode Build()
        {
            AlgoNode root = BuildNode(expression.Root);
            return root as SequenceNode ?? new SequenceNode { root };
        }

        /// <summary>
        /// Only functions are instructions: an operand here throws InvalidCastException.
        /// </summary>
        public AlgoNode BuildNode(ExpressionNode node)
        {
            var function = (ExpressionFunction)node;
            return library.Find(function.Token.Text).Build(function, this);
        }

        public T AddChildren<T>(T composite, IList<ExpressionNode> args, int first) where T : CompositeNode
        {
            for (int i = first; i < args.Count; ++i)
            {
                composite.Add(BuildNode(args[i]));
            }
            return composite;
        }
    }
}
