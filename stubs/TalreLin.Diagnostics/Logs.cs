// Stands in for the maker's diagnostics library (log types the app binds or aliases).
namespace TalreLin.Diagnostics.Logs
{
    public class Debug
    {
    }

    public class LoggerManager
    {
    }

    public class SceneLoadingLogger
    {
    }
}

namespace TalreLin.Diagnostics.Logs.FileLogger
{
    public class FileLogger
    {
        public class Settings
        {
            public string filePath;
            public long maxSize;
        }
    }
}

namespace TalreLin.Diagnostics.Logs.Zenject
{
    public class ZenjectLogs
    {
    }
}
