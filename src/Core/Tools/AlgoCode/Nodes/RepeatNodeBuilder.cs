/*
 * Evaluates the first argument once, at build time, as the repeat count; later arguments become
 * the repeated children.
 */
using System;
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Repeat(count, action...)
    /// </summary>
    public class RepeatNodeBuilder : IAlgoNodeBuilder
    {
        public string Name => "Repeat";

        public AlgoNode Build(ExpressionFunction function, AlgoBuilder builder)
        {
            // Convert.ToInt32 rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            int count = Convert.ToInt32(function.Args[0].Evaluate(builder.Context));
            return builder.AddChildren(new RepeatNode(count), function.Args, 1);
        }
    }
}
