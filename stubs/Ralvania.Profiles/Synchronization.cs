// Stands in for the profiles library's synchronization: a profile's synchronizer is built from the bound factories and keeps what it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvania.Synchronization;
using UnityEngine;
using Zenject;

namespace Ralvania.Profiles.Synchronization
{
    public interface IProfileCloudResourcePathProvider
    {
    }

    public interface ICloudStorageServiceWithRefreshableToken
    {
    }

    public interface IProfileSynchronizerManager
    {
        ISynchronizer<IProfile> GetSynchronizer(IProfile profile);
    }

    public class ProfileSynchronizerManager : IProfileSynchronizerManager
    {
        private readonly IFactory<IProfile, ISynchronizer<IProfile>> factory;
        private readonly Dictionary<IProfile, ISynchronizer<IProfile>> synchronizers = new Dictionary<IProfile, ISynchronizer<IProfile>>();

        public ProfileSynchronizerManager(IFactory<IProfile, ISynchronizer<IProfile>> factory)
        {
            this.factory = factory;
        }

        public ISynchronizer<IProfile> GetSynchronizer(IProfile profile)
        {
            if (!synchronizers.TryGetValue(profile, out var synchronizer))
            {
                synchronizers[profile] = synchronizer = factory.Create(profile);
            }
            return synchronizer;
        }
    }

    public class ProfileSynchronizer : ISynchronizer<IProfile>
    {
        public ProfileSynchronizer(IProfile profile, List<IFactory<IProfile, ISynchronizer<IProfile>>> factories)
        {
            Synchronizers = factories.Select(factory => factory.Create(profile)).ToList();
        }

        public List<ISynchronizer<IProfile>> Synchronizers { get; }
    }

    public abstract class CloudStorageSynchronizer : ISynchronizer<IProfile>
    {
        protected CloudStorageSynchronizer(IProfile profile, IProfileCloudResourcePathProvider pathProvider, List<ISynchronizationTrigger> triggers, Settings settings, IFactory<IProfile, ICloudStorageServiceWithRefreshableToken> storageFactory)
        {
            Profile = profile;
            PathProvider = pathProvider;
            Triggers = triggers;
            SyncSettings = settings;
            Storage = storageFactory.Create(profile);
        }

        public IProfile Profile { get; }
        public IProfileCloudResourcePathProvider PathProvider { get; }
        public List<ISynchronizationTrigger> Triggers { get; }
        public Settings SyncSettings { get; }
        public ICloudStorageServiceWithRefreshableToken Storage { get; }

        [Serializable]
        public class Settings
        {
            public int tooManyRequestsPauseDuration;
            public int backendIssuePauseDuration;
            public bool debug;
            public Color debugColor;
        }
    }
}
