/*
 * Name helpers for hub labels, working from activity names and session indexes.
 */
using TalreLin.School.Core.Curriculum;

namespace TalreLin.School.Hub
{
    public static class HubLocalizationUtility
    {
        /// <summary>A variant ends in "_" and a number: "Quiz_Add_2" gives "Quiz_Add".</summary>
        public static string GetDefaultActivity(string activityName)
        {
            // "Quiz_Add" stays the same because "Add" is not a number. "Quiz_" and "_3" also stay
            // the same: the first has an empty suffix and the second has its '_' at index 0.
            // "Quiz_99999999999" stays the same too, because TryParse fails when the number
            // overflows int.
            int i = activityName.LastIndexOf('_');
            return i > 0 && int.TryParse(activityName.Substring(i + 1), out _) ? activityName.Substring(0, i) : activityName;
        }

        public static string GetHumanName(this ISessionInfo session, HubConfig config)
        {
            return string.Format(config.sessionNameFormat, session.Theme.Chapter.Index + 1, session.Theme.Index + 1, session.Index + 1, session.Name);
        }
    }
}
