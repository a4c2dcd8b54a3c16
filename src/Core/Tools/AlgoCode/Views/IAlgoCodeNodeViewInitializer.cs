namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    /// <summary>
    /// A definition part that configures each view built from its definition.
    /// </summary>
    public interface IAlgoCodeNodeViewInitializer
    {
        void Initialize(IAlgoCodeNodeView nodeView);
    }
}

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeNodeViewInitializer<T> : IAlgoCodeNodeViewInitializer where T : IAlgoCodeNodeView
    {
    }
}
