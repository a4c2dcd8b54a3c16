using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface ICurriculum
    {
        IEnumerable<ChapterInfo> Chapters { get; }
    }
}
