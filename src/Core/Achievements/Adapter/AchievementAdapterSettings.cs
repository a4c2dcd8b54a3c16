using System;

namespace TalreLin.School.Core.Achievements.Adapter
{
    [Serializable]
    public class AchievementAdapterSettings
    {
    }
}
