/*
 * Logs a message fixed at build time; Execute returns an already completed task, so the next
 * sibling starts without waiting.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    public class DebugLogNode : AlgoNode
    {
        private readonly string message;

        public DebugLogNode(string message)
        {
            this.message = message;
        }

        public override UniTask Execute()
        {
            Debug.Log(message);
            return UniTask.CompletedTask;
        }
    }
}
