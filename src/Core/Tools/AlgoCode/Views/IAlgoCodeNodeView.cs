/*
 * A view type without members, which IAlgoCodeNodeViewInitializer receives to configure.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeNodeView
    {
    }
}
