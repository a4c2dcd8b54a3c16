/*
 * Reads the first argument once, at build time, as seconds: 1.5 becomes a 1500 ms DelayNode. A
 * value that TimeSpan cannot hold throws here, not at run time.
 */
using System;
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Delay(seconds)
    /// </summary>
    public class DelayNodeBuilder : IAlgoNodeBuilder
    {
        public string Name => "Delay";

        public AlgoNode Build(ExpressionFunction function, AlgoBuilder builder)
        {
            double seconds = Convert.ToDouble(function.Args[0].Evaluate(builder.Context));
            return new DelayNode(TimeSpan.FromSeconds(seconds));
        }
    }
}
