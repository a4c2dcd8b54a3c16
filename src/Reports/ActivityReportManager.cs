/*
 * A report manager whose only member is an empty serializable Settings class.
 */
using System;

namespace TalreLin.School.Reports
{
    public class ActivityReportManager
    {
        [Serializable]
        public class Settings
        {
        }
    }
}
