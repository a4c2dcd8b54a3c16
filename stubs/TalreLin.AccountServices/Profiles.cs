// Stands in for the account services' profile manager wrappers.
using Ralvania.Profiles;

namespace TalreLin.AccountServices.Profiles
{
    public class ProfileUserService
    {
    }

    public class SyncProfileManager : IProfileManager
    {
        public SyncProfileManager(IProfileManager profileManager)
        {
            ProfileManager = profileManager;
        }

        public IProfileManager ProfileManager { get; }
    }
}
