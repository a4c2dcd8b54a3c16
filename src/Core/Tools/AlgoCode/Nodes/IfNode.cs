using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Runs its children when the condition holds; the condition is checked at every run.
    /// </summary>
    public class IfNode : CompositeNode
    {
        private readonly ConditionNode condition;

        public IfNode(ConditionNode condition)
        {
            this.condition = condition;
        }

        public override async UniTask Execute()
        {
            if (condition.Evaluate())
            {
                await ExecuteChildren();
            }
        }
    }
}
