/*
 * Built like ProductProfileMetadataSynchronizer: the factory is called once in the constructor
 * with the profile and path provider, and its result stays in CloudSynchronizer for the object's
 * lifetime.
 */
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileStateSynchronizer : ISynchronizer<IProfile>
    {
        public ProductProfileStateSynchronizer(IProfile profile, IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>> cloudSynchronizerFactory, IProfileCloudResourcePathProvider pathProvider)
        {
            CloudSynchronizer = cloudSynchronizerFactory.Create(profile, pathProvider);
        }

        public ISynchronizer<IProfile> CloudSynchronizer { get; }
    }
}
