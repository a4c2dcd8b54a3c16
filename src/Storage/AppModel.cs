/*
 * Stored app model; DataStorageInitializer adds one to launchCount at each initialization.
 */
using System;

namespace TalreLin.School.Storage
{
    [Serializable]
    public class AppModel
    {
        public int launchCount;
    }
}
