namespace TalreLin.School.Core.Curriculum
{
    public interface IActivityInfo
    {
        string Name { get; }
        ActivityToolType ToolType { get; }
        ActivityTrackingMode TrackingMode { get; }
        bool HasAchievements();
        /// <summary>The key progression is kept under: name and config.</summary>
        string FullyQualifiedName();
    }
}
