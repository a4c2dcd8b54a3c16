using System.Collections.Generic;

namespace TalreLin.School.Core.Progression
{
    /// <summary>
    /// The hub's state: unlocked sessions, the last opened session, the saved scroll of each list
    /// and the teacher's on/off flag per activity (on unless switched off).
    /// </summary>
    public class StatusManager
    {
        public StatusInfo Status = new StatusInfo();

        public int LastOpenedChapterID;
        public int LastOpenedThemeInChapterID;
        public int LastOpenedSessionInThemeID;

        public float MainScroll;
        public float AllUsedQuizInLDListScroll;
        public float AllSandboxInDefaultConfigListScroll;
        public float StartedSandboxListScroll;

        private readonly HashSet<string> switchedOff = new HashSet<string>();

        public void ToggleActivity(string activity, bool on)
        {
            if (on)
                switchedOff.Remove(activity);
            else
                switchedOff.Add(activity);
        }

        public bool GetToggleActivityState(string activity) => !switchedOff.Contains(activity);
    }
}
