namespace TalreLin.School.Core.Achievements.Loaders
{
    public class AchievementResourceLoader
    {
    }
}
