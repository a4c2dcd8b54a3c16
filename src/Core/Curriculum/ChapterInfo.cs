using System;
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    [Serializable]
    public class ChapterInfo
    {
        public List<ThemeInfo> Themes;

        /// <summary>
        /// This is a property, so Unity does not serialize it. It stays 0 unless set after loading.
        /// </summary>
        public int Index { get; set; }
    }
}
