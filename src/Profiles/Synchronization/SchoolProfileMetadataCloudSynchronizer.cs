/*
 * Cloud storage synchronizer that takes a single trigger and wraps it in a new one-element list
 * for the CloudStorageSynchronizer base, so each instance gets its own list; the other arguments
 * pass through unchanged.
 */
using System.Collections.Generic;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class SchoolProfileMetadataCloudSynchronizer : CloudStorageSynchronizer
    {
        public SchoolProfileMetadataCloudSynchronizer(IProfile profile, IProfileCloudResourcePathProvider pathProvider, ISynchronizationTrigger trigger, Settings settings, IFactory<IProfile, ICloudStorageServiceWithRefreshableToken> storageFactory)
            : base(profile, pathProvider, new List<ISynchronizationTrigger> { trigger }, settings, storageFactory)
        {
        }
    }
}
