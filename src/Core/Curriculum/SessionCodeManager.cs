using System.Linq;
using Zenject;

namespace TalreLin.School.Core.Curriculum
{
    public class SessionCodeManager
    {
        [Inject] private ICurriculum curriculum;

        /// <summary>The first session in curriculum order whose code is the number, else null.</summary>
        public ISessionInfo GetSessionFromCode(int code)
        {
            return curriculum.Chapters.SelectMany(c => c.Themes).SelectMany(t => t.Sessions).FirstOrDefault(s => s.Code == code);
        }
    }
}
