using System;
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    [Serializable]
    public class ThemeInfo
    {
        public List<SessionInfo> Sessions;

        /// <summary>
        /// Index and Chapter are properties, so Unity does not serialize them. They stay 0 and null
        /// until set after loading.
        /// </summary>
        public int Index { get; set; }

        public ChapterInfo Chapter { get; set; }
    }
}
