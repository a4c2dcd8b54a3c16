/*
 * An abstract yes-or-no test that IfNode evaluates before running its children.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    public abstract class ConditionNode
    {
        public abstract bool Evaluate();
    }
}
