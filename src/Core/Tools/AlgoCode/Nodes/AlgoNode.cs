using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// One instruction of an algorithm.
    /// </summary>
    public abstract class AlgoNode
    {
        public abstract UniTask Execute();
    }
}
