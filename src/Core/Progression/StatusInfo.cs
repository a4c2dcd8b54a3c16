using System.Collections.Generic;
using TalreLin.School.Core.Curriculum;

namespace TalreLin.School.Core.Progression
{
    public class StatusInfo
    {
        /// <summary>The screen an activity or a session was opened from.</summary>
        public enum FromPath { Started, Map, Main, AllUsedQuizzesInLDList, AllSandboxInDefaultConfigList, StartedSandboxList }

        /// <summary>
        /// SessionInfo does not override Equals, so sessions match by reference. Unlocking and
        /// checking must use the same instance.
        /// </summary>
        private readonly HashSet<ISessionInfo> unlocked = new HashSet<ISessionInfo>();

        public void UnlockSessionWithDigicode(ISessionInfo session)
        {
            unlocked.Add(session);
        }

        public bool IsUnlocked(ISessionInfo session) => unlocked.Contains(session);
    }
}
