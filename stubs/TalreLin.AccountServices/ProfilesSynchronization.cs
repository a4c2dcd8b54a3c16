// Stands in for the account services' profile synchronizers, path provider and resume triggers.
using System;
using System.Collections.Generic;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;

namespace TalreLin.AccountServices.Profiles.Synchronization
{
    public class ProfileUserBackendSynchronizer : ISynchronizer<IProfile>
    {
        public ProfileUserBackendSynchronizer(IProfile profile, ISynchronizationTrigger trigger)
        {
            Profile = profile;
            Triggers = new List<ISynchronizationTrigger> { trigger };
        }

        public IProfile Profile { get; }
        public List<ISynchronizationTrigger> Triggers { get; }
    }

    public class ApplicationBundleIdentifierCloudResourcePathProvider : IProfileCloudResourcePathProvider
    {
    }
}

namespace TalreLin.AccountServices.Profiles.Synchronization.Triggers
{
    public class SynchronizeOnResumeTrigger : ISynchronizationTrigger
    {
        public SynchronizeOnResumeTrigger(Settings settings)
        {
            TriggerSettings = settings;
        }

        public Settings TriggerSettings { get; }

        [Serializable]
        public class Settings
        {
            public float intervalThreshold;
        }
    }

    public class ProfileSyncStorageOnResume : ISynchronizationTrigger
    {
        public ProfileSyncStorageOnResume(Settings settings)
        {
            TriggerSettings = settings;
        }

        public Settings TriggerSettings { get; }

        [Serializable]
        public class Settings
        {
            public float inactivityTimeBeforeTrigger;
        }
    }
}
