// Stands in for the account services' app version checks: binding targets and the namespaces the app imports.
namespace TalreLin.AccountServices.AppVersion
{
    public class AppVersionManager
    {
    }
}

namespace TalreLin.AccountServices.AppVersion.UpdateNotifier
{
    public class AppUpdateNotifierViewController
    {
    }
}

namespace TalreLin.AccountServices.AppVersion.ForceVersionUpdate.ForceAppUpdate
{
    public class ForceAppUpdateManager
    {
    }
}

namespace TalreLin.AccountServices.AppVersion.ForceVersionUpdate.ForceAppUpdate.StoreTracking
{
    public class StoreVersionTracker
    {
    }
}

namespace TalreLin.AccountServices.AppVersion.ForceVersionUpdate.ForceDataUpdate
{
    public class ForceDataUpdateManager
    {
    }
}
