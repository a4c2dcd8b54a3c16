namespace TalreLin.School.Activities.NumberlineStrategy_Sandbox.Achievements
{
    public class AchievementNumberLineStrategyReproduceLoader
    {
    }
}
