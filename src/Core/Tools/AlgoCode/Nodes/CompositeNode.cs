/*
 * Base for nodes that own an ordered list of children; each subclass decides when and how often
 * ExecuteChildren runs. Add together with IEnumerable allows initializer syntax such as new
 * SequenceNode { root }.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// A node holding child instructions, run one after the other.
    /// </summary>
    public abstract class CompositeNode : AlgoNode, IEnumerable<AlgoNode>
    {
        private readonly List<AlgoNode> children = new List<AlgoNode>();

        public void Add(AlgoNode node)
        {
            children.Add(node);
        }

        protected async UniTask ExecuteChildren()
        {
            // Each child is awaited before the next one starts, so a Delay child holds back its
            // later siblings, and an exception from a child stops the rest.
            foreach (AlgoNode child in children)
            {
                await child.Execute();
            }
        }

        public IEnumerator<AlgoNode> GetEnumerator() => children.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
