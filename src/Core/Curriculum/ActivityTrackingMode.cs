namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// Any value other than Disabled makes ActivityViewManager.LaunchActivity record progress.
    /// </summary>
    public enum ActivityTrackingMode { Enabled, Disabled }
}
