/*
 * Checks the Zenject bindings that serve profiles. The first test starts the whole project and
 * follows the resolved profile manager, the per-profile cloud storage, the three synchronizers and
 * the session manager down to their concrete types and settings. The second test installs only the
 * online-manager installer in an empty container. It checks which storage service is built when
 * the backend settings ask for stubs and when they don't. Both tests reach the storage through the
 * Storage helper, which builds it for a given profile.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Ralvania.CloudStorage.SasProvider;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using Ralvania.Profiles.Synchronization;
using TalreLin.AccountServices.Installers;
using TalreLin.AccountServices.Profiles;
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.AccountServices.Profiles.Synchronization.CloudStorage;
using TalreLin.School.Installers;
using TalreLin.School.Products;
using TalreLin.School.Profiles.Sessions;
using TalreLin.School.Profiles.Synchronization;
using UnityEngine;
using Xunit;
using Zenject;

namespace School.Tests.Account
{
    public class ProfileBindingTests
    {
        /// <summary>
        /// Empty profile type; the tests only need an object identity to hand to the factories and
        /// compare with Assert.Same.
        /// </summary>
        private class Profile : IProfile
        {
        }

        /// <summary>
        /// Resolves the factory that maps a profile to its storage and creates the storage for this
        /// profile, the way the bindings would for a real one.
        /// </summary>
        private static ICloudStorageServiceWithRefreshableToken Storage(DiContainer container, IProfile profile) =>
            container.Resolve<IFactory<IProfile, ICloudStorageServiceWithRefreshableToken>>().Create(profile);

        [Fact]
        public void AppStart_BindsTheProfileManagerStorageSynchronizersAndSessions()
        {
            EngineLoop.Reset();
            // Persistent data goes to a new randomly named temporary folder before the project
            // starts, so nothing saved by an earlier run is read back.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "account-" + Guid.NewGuid()));
            AppScene.StartProject();
            DiContainer container = ProjectContext.Instance.Container;
            var profile = new Profile();

            // The manager bound to IProfileManager wraps an inner manager, and the inner one
            // carries the capacity of 20.
            var manager = Assert.IsType<SyncProfileManager>(container.Resolve<IProfileManager>());
            Assert.Equal(20, Assert.IsType<ProfileManager>(manager.ProfileManager).Capacity);

            var proxy = Assert.IsType<AuthenticableCloudStorageFrontEndProxyService>(Assert.IsType<ProfileCloudStorageService>(Storage(container, profile)).Service);
            Assert.Equal("https://cloud.example", proxy.Url);

            // The synchronizers are checked by position: index 0 is state, 1 is metadata and 2 is
            // user backend, so changing the binding order breaks these assertions.
            var synchronizers = Assert.IsType<ProfileSynchronizer>(container.Resolve<IProfileSynchronizerManager>().GetSynchronizer(profile)).Synchronizers;
            var state = Assert.IsType<ProductProfileStateCloudSynchronizer>(Assert.IsType<ProductProfileStateSynchronizer>(synchronizers[0]).CloudSynchronizer);
            Assert.Same(profile, state.Profile);
            Assert.IsType<ProductProfileCloudResourcePathProvider>(state.PathProvider);
            // Assert.Equal compares the two trigger sequences element by element, so their order
            // is part of what is checked.
            Assert.Equal(new[] { typeof(ProductProfileSyncStorageOnStateChanged), typeof(ProductProfileSyncStorageOnResume) }, state.Triggers.Select(t => t.GetType()));
            Assert.Equal((5000, 15000), (state.SyncSettings.tooManyRequestsPauseDuration, state.SyncSettings.backendIssuePauseDuration));
            // The storage inside the state synchronizer must have been built for this same profile
            // instance.
            Assert.Same(profile, Assert.IsType<ProfileCloudStorageService>(state.Storage).Profile);
            var metadata = Assert.IsType<SchoolProfileMetadataCloudSynchronizer>(Assert.IsType<ProductProfileMetadataSynchronizer>(synchronizers[1]).CloudSynchronizer);
            Assert.IsType<ProductSynchronizeOnResumeTrigger>(Assert.Single(metadata.Triggers));
            var backend = Assert.IsType<ProfileUserBackendSynchronizer>(Assert.IsType<ProductProfileUserBackendSynchronizer>(synchronizers[2]).BackendSynchronizer);
            Assert.IsType<ProductSynchronizeOnResumeTrigger>(Assert.Single(backend.Triggers));

            Assert.IsType<ProductProfileSessionManager>(container.Resolve<IProfileSessionManager>());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CloudStorage_IsTheStubWhenBackendSettingsSaySoElseTheSasServices(bool useStubs)
        {
            EngineLoop.Reset();
            var container = new DiContainer();
            // The backend settings are bound directly rather than through their installer, so the
            // theory controls useStubs in both cases.
            container.BindInstance(new BackendScriptableInstaller.Settings { useStubs = useStubs });
            // The installer's settings select the Sas backend version before Install adds its
            // bindings to the empty container.
            ScriptableObject.CreateInstance<ProductProfileOnlineManagerInstaller>()
                .Set("settings", new ProductProfileOnlineManagerInstaller.Settings { backendVersion = ProductProfileOnlineManagerInstaller.BackendVersion.Sas })
                .Install(container);
            var service = Assert.IsType<ProfileCloudStorageService>(Storage(container, new Profile())).Service;
            if (useStubs)
            {
                // In the stub case the service is the stub, its token is asserted as the string
                // "0", and the test ends here.
                Assert.Equal("0", Assert.IsType<AuthenticableCloudStorageServiceStub>(service).Token);
                return;
            }
            var sas = Assert.IsType<AuthenticableCloudStorageSasService>(service);
            var provider = Assert.IsType<AuthenticableSasProviderService>(sas.SasProvider);
            // Without stubs, the SAS service wraps a provider that has the same URL as the project
            // test and a token lifetime of 20, plus a blob storage service.
            Assert.Equal(("https://cloud.example", 20), (provider.Url, provider.TokenLifetime));
            Assert.IsType<BlobStorageService>(sas.BlobStorage);
        }
    }
}
