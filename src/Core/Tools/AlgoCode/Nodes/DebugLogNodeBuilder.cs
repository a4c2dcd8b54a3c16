/*
 * Builds a DebugLogNode from the first argument, evaluated once when the node is built and not at
 * each run; further arguments are ignored.
 */
using System;
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// DebugLog(message)
    /// </summary>
    public class DebugLogNodeBuilder : IAlgoNodeBuilder
    {
        public string Name => "DebugLog";

        public AlgoNode Build(ExpressionFunction function, AlgoBuilder builder)
        {
            return new DebugLogNode(Convert.ToString(function.Args[0].Evaluate(builder.Context)));
        }
    }
}
