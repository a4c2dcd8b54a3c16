/*
 * An empty ScriptableObject asset type that declares no data of its own.
 */
using UnityEngine;

namespace TalreLin.School.Core.TagIcons
{
    public class TagIconBundle : ScriptableObject
    {
    }
}
