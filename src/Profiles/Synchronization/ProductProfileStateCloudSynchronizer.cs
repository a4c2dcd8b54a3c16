/*
 * Passes all arguments unchanged to the CloudStorageSynchronizer base and takes a whole trigger
 * list, unlike SchoolProfileMetadataCloudSynchronizer, which is given a single trigger.
 */
using System.Collections.Generic;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileStateCloudSynchronizer : CloudStorageSynchronizer
    {
        public ProductProfileStateCloudSynchronizer(IProfile profile, IProfileCloudResourcePathProvider pathProvider, List<ISynchronizationTrigger> triggers, Settings settings, IFactory<IProfile, ICloudStorageServiceWithRefreshableToken> storageFactory)
            : base(profile, pathProvider, triggers, settings, storageFactory)
        {
        }
    }
}
