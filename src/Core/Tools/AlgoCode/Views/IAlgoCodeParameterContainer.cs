/*
 * A node container view that adds no members to IAlgoCodeNodeContainer.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeParameterContainer : IAlgoCodeNodeContainer
    {
    }
}
