// Stands in for the maker's achievements library (settings bound by the app).
using System;

namespace VALROVIA.Achievements.View
{
    [Serializable]
    public class AchievementViewSettings
    {
    }
}
