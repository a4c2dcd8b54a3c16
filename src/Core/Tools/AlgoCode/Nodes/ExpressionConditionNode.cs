using System;
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Holds when the expression evaluates to true in the context.
    /// </summary>
    public class ExpressionConditionNode : ConditionNode
    {
        private readonly ExpressionNode expression;
        private readonly EvaluationContext context;

        public ExpressionConditionNode(ExpressionNode expression, EvaluationContext context)
        {
            this.expression = expression;
            this.context = context;
        }

        public override bool Evaluate() => Convert.ToBoolean(expression.Evaluate(context));
    }
}
