using System;
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    [Serializable]
    public class SessionInfo : ISessionInfo
    {
        public string name;
        public int code;
        public List<ActivityInfo> activities;

        /// <summary>
        /// Theme and Index are not serialized. GetHumanName needs Theme and its Chapter set, or it
        /// throws a NullReferenceException.
        /// </summary>
        public ThemeInfo Theme { get; set; }
        public int Index { get; set; }
        public int Code => code;
        public string Name => name;
        public IEnumerable<IActivityInfo> Activities => activities;
    }
}
