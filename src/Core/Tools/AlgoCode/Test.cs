/*
 * Waits two seconds with UniTask, then runs two algorithm trees one after the other. The first
 * tree is parsed from an expression string by AlgoBuilder, using a library of node builders and an
 * evaluation context that supplies a custom Even function. The second tree is assembled directly
 * with collection initializers.
 */
using System;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using TalreLin.School.Core.Tools.AlgoCode.Nodes;
using UnityEngine;
using valrovia.Expressions;

namespace TalreLin.School.Core.Tools.AlgoCode
{
    public class Test : MonoBehaviour
    {
        private async void Start()
        {
            await GetInt(8);
            await TestAsync();
        }

        private static async Task TestAsync()
        {
            EvaluationContext context = new EvaluationContext();
            // The handler gets every function name the evaluator cannot resolve itself. Only
            // "Even" is computed: the first argument is converted to long and tested modulo 2, so
            // Even(2) gives 2 % 2 == 0, which is true. Any other name yields false.
            context.InvokeFunction += (s, arguments, evaluationContext) =>
            {
                if (s == "Even")
                {
                    return Convert.ToInt64(arguments[0].Evaluate(evaluationContext)) % 2 == 0;
                }

                return false;
            };

            AlgoNodeBuilderLibrary library = new AlgoNodeBuilderLibrary()
            {
                new IfNodeBuilder(),
                new RepeatNodeBuilder(),
                new SequenceNodeBuilder(),
                new DebugLogNodeBuilder(),
                new DelayNodeBuilder()
            };

            string expression = "Sequence(DebugLog('1'), Delay(1), DebugLog('2'), If(Even(2), Repeat(3, DebugLog('3'), DebugLog('4'), Delay(1))))";

            AlgoBuilder algoBuilder = new AlgoBuilder(new Expression(expression), library, context);

            SequenceNode sequenceNode = algoBuilder.Build();

            // The hand-built tree below starts only after this parsed tree's Execute has
            // completed, because both are awaited in order.
            await sequenceNode.Execute();

            await new SequenceNode()
            {
                new DebugLogNode("First instruction"),
                new DelayNode(TimeSpan.FromSeconds(2)),
                new DebugLogNode("Second instruction"),
                new RepeatNode(4)
                {
                    new DebugLogNode("repeat"),
                    new DebugLogNode("repeat2"),
                    new IfNode(new RandomConditionNode(0.5f))
                    {
                        new DebugLogNode("repeat3"),
                        new DebugLogNode("repeat4")
                    }
                }
            }.Execute();
        }

        /// <summary>
        /// Returns its argument unchanged after a two-second delay and a log line; Start awaits it
        /// but discards the value.
        /// </summary>
        private async UniTask<int> GetInt(int i)
        {
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            Debug.Log("Two seconds later");
            return i;
        }
    }
}
