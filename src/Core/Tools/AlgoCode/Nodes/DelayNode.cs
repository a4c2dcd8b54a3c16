/*
 * Waits the given time span when executed; UniTask.Delay follows scaled game time by default, so
 * Time.timeScale changes the wait.
 */
using System;
using Cysharp.Threading.Tasks;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    public class DelayNode : AlgoNode
    {
        private readonly TimeSpan delay;

        public DelayNode(TimeSpan delay)
        {
            this.delay = delay;
        }

        public override UniTask Execute() => UniTask.Delay(delay);
    }
}
