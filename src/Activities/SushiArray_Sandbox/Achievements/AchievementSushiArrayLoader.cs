namespace TalreLin.School.Activities.SushiArray_Sandbox.Achievements
{
    public class AchievementSushiArrayLoader
    {
    }
}
