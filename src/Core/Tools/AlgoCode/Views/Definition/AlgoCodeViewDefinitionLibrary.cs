/*
 * Asset listing the view definitions and finding one by token.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views.Definition
{
    [CreateAssetMenu(fileName = "AlgoCodeDefinitionLibrary", menuName = "TalreLin/School/AlgoCode/DefinitionLibrary",
        order = 0)]
    public class AlgoCodeViewDefinitionLibrary : ScriptableObject
    {
        [SerializeField] public List<AlgoCodeNodeViewDefinition> definitions;

        public AlgoCodeNodeViewDefinition GetDefinition(string token)
        {
            // Matching ignores case, the first match wins among duplicates, and null is returned
            // when none matches; the builder then skips that token.
            return definitions.FirstOrDefault(d => d.Token.Equals(token, System.StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
