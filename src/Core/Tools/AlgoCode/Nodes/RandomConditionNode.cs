using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// Holds with the given probability, drawn anew at each check.
    /// </summary>
    public class RandomConditionNode : ConditionNode
    {
        private readonly float probability;

        public RandomConditionNode(float probability)
        {
            this.probability = probability;
        }

        public override bool Evaluate() => Random.value < probability;
    }
}
