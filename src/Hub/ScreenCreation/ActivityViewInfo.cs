using TalreLin.School.Core.Curriculum;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>
	/// An activity as a list shows it: with the name of its session and its tool (the activity's
	/// name, which all its configs share).
	/// </summary>
	public class ActivityViewInfo
	{
		public readonly IActivityInfo activity;
		public readonly string sessionName;
		public readonly string tool;

		public ActivityViewInfo(IActivityInfo activity, string sessionName)
		{
			this.activity = activity;
			this.sessionName = sessionName;
			tool = activity.Name;
		}
	}
}
