/*
 * Runs all children in order, count times: with count 3 and children A and B, the order is A B A B
 * A B. A count of zero or less runs nothing.
 */
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    public class RepeatNode : CompositeNode
    {
        private readonly int count;

        public RepeatNode(int count)
        {
            this.count = count;
        }

        public override async UniTask Execute()
        {
            for (int i = 0; i < count; ++i)
            {
                await ExecuteChildren();
            }
        }
    }
}
