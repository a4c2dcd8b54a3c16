using UnityEngine;

namespace TalreLin.School
{
    public static class AppUtils
    {
        /// <summary>True in the frame the key goes down.</summary>
        public static bool KeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }
    }
}
