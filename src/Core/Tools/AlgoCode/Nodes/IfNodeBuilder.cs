/*
 * Builds an IfNode whose condition keeps the first argument unevaluated, so it is checked again at
 * every run; arguments from index 1 on become its children.
 */
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// If(condition, action...)
    /// </summary>
    public class IfNodeBuilder : IAlgoNodeBuilder
    {
        public string Name => "If";

        public AlgoNode Build(ExpressionFunction function, AlgoBuilder builder)
        {
            var condition = new ExpressionConditionNode(function.Args[0], builder.Context);
            return builder.AddChildren(new IfNode(condition), function.Args, 1);
        }
    }
}
