/*
 * Builds a SequenceNode whose children are all the arguments from index 0, each built by name
 * through AlgoBuilder.
 */
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Sequence(action...)
    /// </summary>
    public class SequenceNodeBuilder : IAlgoNodeBuilder
    {
        public string Name => "Sequence";

        public AlgoNode Build(ExpressionFunction function, AlgoBuilder builder)
        {
            return builder.AddChildren(new SequenceNode(), function.Args, 0);
        }
    }
}
