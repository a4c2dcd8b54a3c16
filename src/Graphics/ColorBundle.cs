/*
 * An empty ScriptableObject asset type that declares no colours or other fields.
 */
using UnityEngine;

namespace TalreLin.School.Graphics
{
    public class ColorBundle : ScriptableObject
    {
    }
}
