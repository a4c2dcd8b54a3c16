using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface ISessionInfo
    {
        ThemeInfo Theme { get; }
        int Index { get; }
        int Code { get; }
        string Name { get; }
        IEnumerable<IActivityInfo> Activities { get; }
    }
}
