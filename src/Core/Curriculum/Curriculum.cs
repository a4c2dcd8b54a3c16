using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Curriculum
{
    /// <summary>
    /// The chapters, themes, sessions and activities of the Resources file "Curriculum", in file order.
    /// </summary>
    public class Curriculum : ScriptableObject, ICurriculum
    {
        public List<ChapterInfo> chapters;

        public IEnumerable<ChapterInfo> Chapters => chapters;

        /// <summary>Loads the file and gives each element its index and its parent.</summary>
        public static Curriculum Load()
        {
            Curriculum curriculum = Resources.Load<Curriculum>("Curriculum");
            for (int c = 0; c < curriculum.chapters.Count; c++)
            {
                ChapterInfo chapter = curriculum.chapters[c];
                chapter.Index = c;
                for (int t = 0; t < chapter.Themes.Count; t++)
                {
                    ThemeInfo theme = chapter.Themes[t];
                    theme.Index = t;
                    theme.Chapter = chapter;
                    for (int s = 0; s < theme.Sessions.Count; s++)
                    {
                        theme.Sessions[s].Index = s;
                        theme.Sessions[s].Theme = theme;
                    }
                }
            }
            return curriculum;
        }
    }
}
