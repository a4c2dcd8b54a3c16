/*
 * Runs its children once, in order; with no children it completes at once.
 */
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    public class SequenceNode : CompositeNode
    {
        public override UniTask Execute() => ExecuteChildren();
    }
}
