/*
 * Base type for components that can be attached to a view definition asset; it adds no members.
 */
using VALROVIA.Entities;

namespace TalreLin.School.Core.Tools.AlgoCode.Views.Definition
{
    public class AlgoCodeNodeViewDefinitionComponent : ScriptableEntityComponent
    {
    }
}
