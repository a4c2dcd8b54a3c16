/*
 * Asset that pairs a token with the view prefab to instantiate for it; the builder also reads the
 * initializer components attached to it.
 */
using UnityEngine;
using VALROVIA.Entities;

namespace TalreLin.School.Core.Tools.AlgoCode.Views.Definition
{
    [CreateAssetMenu(menuName = "TalreLin/School/AlgoCode/TokenViewDefinition")]
    public class AlgoCodeNodeViewDefinition : ScriptableEntity<AlgoCodeNodeViewDefinitionComponent>
    {
        [SerializeField] public string token;

        [SerializeField] private AlgoCodeNodeView prefab;

        public string Token => token;

        public AlgoCodeNodeView Prefab => prefab;
    }
}
