using System.Collections.Generic;

namespace TalreLin.School.Core.Progression
{
    /// <summary>Which activities (by fully qualified name) have progress.</summary>
    public class ProgressionStatusManager
    {
        /// <summary>
        /// Keys are ordinal and case-sensitive. Adding a name twice keeps one entry. The set lives
        /// in memory, so a new instance starts empty.
        /// </summary>
        private readonly HashSet<string> started = new HashSet<string>();

        public void AddProgression(string activity)
        {
            started.Add(activity);
        }

        public bool HasProgression(string activity) => started.Contains(activity);
    }
}
