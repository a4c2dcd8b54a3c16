/*
 * A storage manager with only an empty serializable Settings nested class.
 */
using System;

namespace TalreLin.School.Storage
{
    public class DataStorageManager
    {
        [Serializable]
        public class Settings
        {
        }
    }
}
