using UnityEngine;

namespace TalreLin.School.Glocalization
{
    public class GlocalizationSettingsManager
    {
        private GlocalizationSettingsScriptableObject settings;

        /// <summary>Keeps the settings; with log set, says which ones were applied.</summary>
        public void SetGlocaleSettings(GlocalizationSettingsScriptableObject settings, bool log)
        {
            this.settings = settings;
            if (log)
            {
                Debug.Log("===> Glocale settings: " + (settings != null ? settings.name : "none"));
            }
        }
    }
}
