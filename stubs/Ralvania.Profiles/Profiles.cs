// Stands in for the profiles library: a profile manager of a given capacity, the session contract and the storage namespace.
namespace Ralvania.Profiles
{
    public interface IProfile
    {
    }

    public interface IProfileManager
    {
    }

    public class ProfileManager : IProfileManager
    {
        public ProfileManager(int capacity)
        {
            Capacity = capacity;
        }

        public int Capacity { get; }
    }
}

namespace Ralvania.Profiles.Session
{
    public interface IProfileSessionManager
    {
    }
}

namespace Ralvania.Profiles.Storage
{
    public class ProfileStorage
    {
    }
}
