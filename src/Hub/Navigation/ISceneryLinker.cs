namespace TalreLin.School.Hub.Navigation
{
    /// <summary>The map behind the hub.</summary>
    public interface ISceneryLinker
    {
        float SavablePosition { get; }
        void Refresh();
    }
}
