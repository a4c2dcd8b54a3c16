using System;

namespace TalreLin.School.Core.Curriculum
{
    [Serializable]
    public class ActivityInfo : IActivityInfo
    {
        public string name;
        public string config;
        public ActivityAdvancementType advancement;
        public ActivityToolType tool;
        public ActivityTrackingMode tracking;
        public bool achievements;

        public ActivityInfo()
        {
        }

        /// <summary>
        /// This constructor leaves achievements false.
        /// </summary>
        public ActivityInfo(string name, string config, ActivityAdvancementType advancement, ActivityToolType tool, ActivityTrackingMode tracking)
        {
            this.name = name;
            this.config = config;
            this.advancement = advancement;
            this.tool = tool;
            this.tracking = tracking;
        }

        public string Name => name;
        public ActivityToolType ToolType => tool;
        public ActivityTrackingMode TrackingMode => tracking;

        public bool HasAchievements() => achievements;

        /// <summary>
        /// This is the key for progress and teacher toggles. Name "Quiz_Add" with config "2" gives
        /// "Quiz_Add.2". A null config gives "Quiz_Add.".
        /// </summary>
        public string FullyQualifiedName() => name + "." + config;
    }
}
