using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Builds the node for the function of its name.
    /// </summary>
    public interface IAlgoNodeBuilder
    {
        string Name { get; }

        AlgoNode Build(ExpressionFunction function, AlgoBuilder builder);
    }
}
