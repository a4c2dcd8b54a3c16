/*
 * An empty ScriptableObject asset type that GlocalizationSettingsManager stores and logs by name.
 */
using UnityEngine;

namespace TalreLin.School.Glocalization
{
    public class GlocalizationSettingsScriptableObject : ScriptableObject
    {
    }
}
