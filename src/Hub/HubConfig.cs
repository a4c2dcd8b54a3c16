/*
 * Hub options serialized on the installer and bound by HubInstaller for injection.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Hub
{
    [Serializable]
    public class HubConfig
    {
        public GameObject digipadSkinn;
        public bool displayMagnifier = true;
        public bool ShowProfQuizzes = true;
        public bool slateInHub = true;
        public bool displayStartedLabs = true;
        /// <summary>
        /// With chapter index 0, theme index 2 and session index 0 named "Shapes", the result is
        /// "1.3.1 Shapes", because GetHumanName adds 1 to each index.
        /// </summary>
        [Tooltip("{0} chapter, {1} theme, {2} session (from 1), {3} session name")]
        public string sessionNameFormat = "{0}.{1}.{2} {3}";
    }
}
