/*
 * Wraps one backend synchronizer, created in the constructor by calling the bound factory with
 * only the profile, with no path provider, unlike the cloud wrappers.
 */
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileUserBackendSynchronizer : ISynchronizer<IProfile>
    {
        public ProductProfileUserBackendSynchronizer(IProfile profile, IFactory<IProfile, ISynchronizer<IProfile>> backendSynchronizerFactory)
        {
            BackendSynchronizer = backendSynchronizerFactory.Create(profile);
        }

        public ISynchronizer<IProfile> BackendSynchronizer { get; }
    }
}
