/*
 * A Zenject installer asset that wires the profile manager, cloud synchronization of profiles and
 * the product profile session manager. InstallProfileManager binds the plain ProfileManager only
 * for SyncProfileManager, then calls InstallProfileSynchronization. That method picks stub,
 * front-end proxy or SAS cloud storage, registers synchronizer factories in layers, and ends by
 * calling InstallSynchronizationTriggers. The debug flag shortens trigger thresholds and feeds
 * synchronizer debug output. Settings and debug settings come from the serialized fields or from
 * the container when it binds them.
 */
using TalreLin.AccountServices.Profiles;
using TalreLin.AccountServices.Installers;
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.AccountServices.Profiles.Synchronization.Triggers;
using TalreLin.School.Profiles;
using TalreLin.School.Profiles.Synchronization;
using TalreLin.School.Profiles.Sessions;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Installers
{
    [CreateAssetMenu(menuName = "TalreLin/Account Services/Create ProductProfileOnlineManagerInstaller", fileName = "ProductProfileOnlineManagerInstaller")]
    public class ProductProfileOnlineManagerInstaller : ProfileManagerScriptableInstaller
    {
        /// <summary>
        /// This is optional: when the container supplies none, it stays null and the stub branch is
        /// never taken.
        /// </summary>
        [Inject(Optional = true)]
        private BackendScriptableInstaller.Settings testSettings = null;

        /// <summary>
        /// It must end up non-null, from the inspector or the container, because profileCapacity
        /// and backendVersion are read from it without a check.
        /// </summary>
        [Inject(Optional = true)]
        [SerializeField]
        private Settings settings = null;

        /// <summary>
        /// Debug and InstallSynchronizationTriggers read this without a null check, so the
        /// inspector or the container has to provide it.
        /// </summary>
        [SerializeField]
        [Inject(Optional = true)]
        private DebugSettings debugSettings = null;

        /// <summary>
        /// Used for the resume trigger only when debug is off; in debug it is replaced by a fixed
        /// short threshold.
        /// </summary>
        [SerializeField]
        private SynchronizeOnResumeTrigger.Settings syncOnResumeTriggerSettings = null;

        [SerializeField]
        private ProfileSyncStorageOnResume.Settings syncStorageOnResumeTriggerSettings = null;

        public bool Debug => debugSettings.debug;

        protected override void InstallProfileManager()
        {
            // The plain ProfileManager, sized by settings.profileCapacity (20 unless changed), is
            // visible only to SyncProfileManager. Everyone else reaches the profile manager
            // interfaces through the SyncProfileManager binding below.
            Container.Bind<IProfileManager>().FromInstance(new ProfileManager(settings.profileCapacity)).WhenInjectedInto<SyncProfileManager>();

            Container.BindInterfacesAndSelfTo<ProfileManagerStorer>().AsSingle();
            Container.BindInterfacesTo<ProfileUserService>().AsSingle();
            Container.BindInterfacesTo<SyncProfileManager>().AsSingle();

            InstallProfileSynchronization();
        }

        protected virtual void InstallProfileSynchronization()
        {
            // FromMethod without a scope builds a new settings object on each resolution. Each
            // injection therefore gets its own random hue at saturation 0.7 and value 1 for debug
            // output, and the current Debug value.
            Container.Bind<CloudStorageSynchronizer.Settings>().FromMethod(context => new CloudStorageSynchronizer.Settings
            {
                tooManyRequestsPauseDuration = 5000,
                backendIssuePauseDuration = 15000,
                debug = Debug,
                debugColor = Random.ColorHSV(0f, 1f, .7f, .7f, 1f, 1f)
            });

            // Stubs win over settings.backendVersion whenever an injected backend settings object
            // asks for them.
            if (testSettings != null && testSettings.useStubs)
            {
                Container.BindInstance("0").WhenInjectedInto<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableCloudStorageServiceStub>();
                Container.BindInterfacesAndSelfTo<Ralvania.CloudStorage.Stubs.CloudStorageStub>().AsSingle();
                Container.BindInterfacesAndSelfTo<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableCloudStorageServiceStub>().AsTransient();
            }
            else
            {
                // Any value other than FrontEndProxy, including Sas, takes the SAS path.
                switch (settings.backendVersion)
                {
                    case BackendVersion.FrontEndProxy:
                        Container.BindInstance("https://cloud.example").WhenInjectedInto<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableCloudStorageFrontEndProxyService>();
                        Container.BindInterfacesAndSelfTo<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableCloudStorageFrontEndProxyService>().AsTransient();
                        break;
                    case BackendVersion.Sas:
                    default:
                        // The SAS path needs both a SAS provider service, given its string and int
                        // values through conditional bindings, and the SAS-based cloud storage
                        // service.
                        Container.Bind<Ralvania.CloudStorage.SasProvider.IBlobStorageService>().To<Ralvania.CloudStorage.SasProvider.BlobStorageService>().AsSingle();

                        Container.BindInstance("https://cloud.example").WhenInjectedInto<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableSasProviderService>();
                        Container.BindInstance(20).WhenInjectedInto<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableSasProviderService>();
                        Container.BindInterfacesTo<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableSasProviderService>().AsTransient();

                        Container.BindInterfacesTo<AccountServices.Profiles.Synchronization.CloudStorage.AuthenticableCloudStorageSasService>().AsTransient();
                        break;
                }
            }

            // A path provider bound earlier is left in place; the bundle-identifier provider is
            // only a fallback.
            if (!Container.HasBinding<IProfileCloudResourcePathProvider>())
                Container.BindInterfacesTo<ApplicationBundleIdentifierCloudResourcePathProvider>().AsSingle();

            Container.BindIFactory<IProfile, ICloudStorageServiceWithRefreshableToken>().To<AccountServices.Profiles.Synchronization.CloudStorage.ProfileCloudStorageService>();
            // These factories share signatures, so each WhenInjectedInto ties an inner cloud or
            // backend synchronizer to the one wrapper type that creates it.
            Container.BindIFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>().To<ProductProfileStateCloudSynchronizer>().WhenInjectedInto<ProductProfileStateSynchronizer>();
            Container.BindIFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>().To<SchoolProfileMetadataCloudSynchronizer>().WhenInjectedInto<ProductProfileMetadataSynchronizer>();
            Container.BindIFactory<IProfile, ISynchronizer<IProfile>>().To<ProfileUserBackendSynchronizer>().WhenInjectedInto<ProductProfileUserBackendSynchronizer>();

            // Three factories with the same signature all target ProfileSynchronizer, so it has to
            // take them as a collection; a single-factory dependency would find multiple matches.
            Container.BindIFactory<IProfile, ISynchronizer<IProfile>>().To<ProductProfileStateSynchronizer>().WhenInjectedInto<ProfileSynchronizer>();
            Container.BindIFactory<IProfile, ISynchronizer<IProfile>>().To<ProductProfileMetadataSynchronizer>().WhenInjectedInto<ProfileSynchronizer>();
            Container.BindIFactory<IProfile, ISynchronizer<IProfile>>().To<ProductProfileUserBackendSynchronizer>().WhenInjectedInto<ProfileSynchronizer>();
            Container.BindIFactory<IProfile, ISynchronizer<IProfile>>().To<ProfileSynchronizer>().WhenInjectedInto<ProfileSynchronizerManager>();

            Container.BindInterfacesTo<ProfileSynchronizerManager>().AsSingle();

            InstallSynchronizationTriggers();
        }

        protected virtual void InstallSynchronizationTriggers()
        {
            // In debug, the resume-storage trigger gets inactivityTimeBeforeTrigger 5 instead of
            // the serialized settings; otherwise the serialized object is used as is.
            Container.BindInstance(!debugSettings.debug ?
                syncStorageOnResumeTriggerSettings:
                new ProfileSyncStorageOnResume.Settings
                {
                    inactivityTimeBeforeTrigger = 5
                }).WhenInjectedInto<ProductProfileSyncStorageOnResume>();
            // ProductProfileStateCloudSynchronizer receives two transient triggers, one on state
            // change and one on resume, so it takes ISynchronizationTrigger as a collection.
            Container.Bind<ISynchronizationTrigger>().To<ProductProfileSyncStorageOnStateChanged>().AsTransient().WhenInjectedInto<ProductProfileStateCloudSynchronizer>();
            Container.Bind<ISynchronizationTrigger>().To<ProductProfileSyncStorageOnResume>().AsTransient().WhenInjectedInto<ProductProfileStateCloudSynchronizer>();

            // In debug, the resume trigger uses intervalThreshold 5 in place of the serialized
            // settings.
            Container.BindInstance(!debugSettings.debug ?
                syncOnResumeTriggerSettings:
                new SynchronizeOnResumeTrigger.Settings {
                    intervalThreshold = 5
                }).WhenInjectedInto<ProductSynchronizeOnResumeTrigger>();

            // The same trigger type is bound for two consumers; AsTransient gives the user backend
            // synchronizer and the metadata synchronizer separate instances.
            Container.Bind<ISynchronizationTrigger>().To<ProductSynchronizeOnResumeTrigger>().AsTransient().WhenInjectedInto<ProfileUserBackendSynchronizer>();
            Container.Bind<ISynchronizationTrigger>().To<ProductSynchronizeOnResumeTrigger>().AsTransient().WhenInjectedInto<SchoolProfileMetadataCloudSynchronizer>();
        }

        protected override void InstallProfileSessionManager()
        {
            // A session manager that is already bound takes precedence, and both bindings below
            // are skipped.
            if (Container.HasBinding<Ralvania.Profiles.Session.IProfileSessionManager>())
            {
                return;
            }

            Container.BindInterfacesTo<ProductProfileSessionManager>().AsSingle();
            // The factory creates a session from a profile and a product info.
            Container.BindIFactory<IProfile, Products.IProductInfo, IProductProfileSession>().To<ProductProfileSession>();
        }

        public enum BackendVersion
        {
            FrontEndProxy,
            Sas
        }

        [System.Serializable]
        public class DebugSettings
        {
            public bool debug;
        }

        [System.Serializable]
        public class Settings
        {
            public BackendVersion backendVersion;
            /// <summary>
            /// This default capacity reaches ProfileManager when the asset leaves it unchanged.
            /// </summary>
            public int profileCapacity = 20;
        }
    }
}
