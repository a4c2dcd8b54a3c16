/*
 * Root installer for the application. It binds inspector-set assets and settings, then installs
 * storage, products, account services, localization, achievements and entities in an order the
 * later steps depend on. Environment, orientation and account-service settings from the inspector
 * are used only when a parent container has not already bound them. Start logs the launch time,
 * sets the frame rate and grabs the touch manager. Update drives touch and sound every frame, and
 * the space key toggles fullscreen.
 */
using Consolation;

using TalreLin.AccountServices.Account.SchoolObjects;
using TalreLin.AccountServices.AppVersion.ForceVersionUpdate.ForceAppUpdate;
using TalreLin.AccountServices.AppVersion.ForceVersionUpdate.ForceAppUpdate.StoreTracking;
using TalreLin.AccountServices.AppVersion.ForceVersionUpdate.ForceDataUpdate;
using TalreLin.AccountServices.Installers;
using TalreLin.AccountServices.Main;
using TalreLin.AccountServices.Profiles;
using TalreLin.AccountServices.Storage;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.AccountServices.Transitions;
using TalreLin.Analytics;
using TalreLin.ApplicationEvents;
using TalreLin.CrashReporter.Slate;
using TalreLin.Diagnostics.Logs;
using TalreLin.Diagnostics.Logs.FileLogger;
using TalreLin.Entities;
using TalreLin.MemoryInfoTool;
using TalreLin.School.AppCatalog;
using TalreLin.School.Backend;
using TalreLin.School.Books;
using TalreLin.School.ClaimProducts;
using TalreLin.School.Core.Achievements.Adapter;
using TalreLin.School.Core.Achievements.Loaders;
using TalreLin.School.Core.KeyInputs;
using TalreLin.School.Core.LevelConfigs;
using TalreLin.School.Core.RemainingExercisesBar;
using TalreLin.School.Core.Sessions;
using TalreLin.School.Core.Skills;
using TalreLin.School.Core.TagIcons;
using TalreLin.School.Demo;
using TalreLin.School.Diagnostics;
using TalreLin.School.Glocalization;
using TalreLin.School.Graphics;
using TalreLin.School.Hub;
using TalreLin.School.Hub.Screen;
using TalreLin.School.Hub.SessionGuidelines.BananaCode.Scripts;
using TalreLin.School.Preferences;
using TalreLin.School.Products;
using TalreLin.School.Profiles;
using TalreLin.School.Profiles.Metadata;
using TalreLin.School.Reports;
using TalreLin.School.Storage;
using TalreLin.School.Storage.Sets;
using TalreLin.School.Sync;
using TalreLin.School.Utilities;
using TalreLin.Transitions;
using TalreLin.Zenject.SceneContextHierarchy;

using Ralvania.CloudStorage.Client;
using Ralvania.Profiles;

using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using VALROVIA.Achievements;
using VALROVIA.Achievements.View;
using VALROVIA.LoginAccess;
using VALROVIA.Persistence;
using VALROVIA.Progress;
using VALROVIA.ScreenOrientationManagement;

using Zenject;

using AccountServicesDebug = TalreLin.Diagnostics.Logs.Debug;
using Debug = UnityEngine.Debug;
using LoggerManager = TalreLin.Diagnostics.Logs.LoggerManager;

namespace TalreLin.School.App.Installers
{
    /// <summary>
    /// Serializable so Unity can edit the dev and pro flags in the inspector. An injected instance
    /// takes precedence over the inspector one.
    /// </summary>
    [Serializable]
    public class EnvironmentSettings
    {
        public bool isDev;
        public bool isPro;
    }

    public class AppInstaller : MonoInstaller
    {
        /// <summary>
        /// InjectOptional lets a parent container supply this value, and leaves the inspector value
        /// in place when it does not.
        /// </summary>
        [InjectOptional]
        [SerializeField]
        private EnvironmentSettings environmentSettings;

        [SerializeField]
        private DataStorageManager.Settings dataStorageManagerSettings;

        /// <summary>
        /// Only set when a parent container provides it. Its isDev flag is overwritten from
        /// environmentSettings during InstallBindings.
        /// </summary>
        [InjectOptional]
        private BackendScriptableInstaller.Settings backendSettings;

        [SerializeField]
        private SceneContextLoaderSynchronizerTransitioner.Settings sceneContextLoaderSettings;

        [SerializeField]
        [InjectOptional]
        private AccountServicesScriptableInstaller accountServicesInstaller;

        [SerializeField]
        [InjectOptional]
        private ScreenOrientationSettings screenOrientationSettings;

        [SerializeField]
        private SceneTransitioner.Settings transition;

        [SerializeField]
        private ConsoleDisplay consoleDisplay;

        [SerializeField]
        private ColorBundle colorBundle;

        [SerializeField]
        private TagIconBundle tagIconBundle;

        [SerializeField]
        private AchievementAdapterSettings achievementAdapterSettings;

        [SerializeField]
        private AchievementViewSettings achievementViewSettings;

        [SerializeField]
        private ActivityReportManager.Settings activityReportSettings;

        [SerializeField]
        private BananaCodeSettings bananaCodeSettings;

        [SerializeField]
        private ClaimProductsInstaller claimProductsInstaller;

        [SerializeField]
        private ProductBundle productBundle;

        [SerializeField]
        private GlocalizationSettingsScriptableObject glocalizationSettings;

        /// <summary>
        /// Assigned in Start and used in Update, which Unity calls only after Start.
        /// </summary>
        private MultiTouchMgr touchManager;

        public override void InstallBindings()
        {
            Container.BindInstance(transition);
            Container.BindInstance(achievementAdapterSettings);
            Container.BindInstance(achievementViewSettings);
            Container.BindInstance(bananaCodeSettings);
            Container.BindInstance(activityReportSettings);

            // Don't override env settings if they have been injected into this constructor
            if (!Container.HasBinding<EnvironmentSettings>())
            {
                Container.BindInstance(environmentSettings);
            }

            if (!Container.HasBinding<ScreenOrientationSettings>())
            {
                Container.BindInstance(screenOrientationSettings);
            }

            if (!Container.HasBinding<AccountServicesScriptableInstaller>())
            {
                Container.BindInstance(accountServicesInstaller);
            }

            // Runs after the EnvironmentSettings binding above, so that binding is in place when
            // this installer runs.
            EnvironmentSettingsInstaller.Install(Container);

            FileLogger.Settings fileLoggerSettings = new FileLogger.Settings()
            {
                filePath = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "data", "debugger.log")),
                maxSize = 1024 * 1024 * 1 // 1 Mb
            };
            Container.Bind<FileLogger.Settings>().FromInstance(fileLoggerSettings).AsSingle();

            // Install MainThreadDispatcher
            UniRx.MainThreadDispatcher.Initialize();

            Container.BindInterfacesAndSelfTo<ApplicationEventManager>().AsSingle();
            Container.BindInterfacesTo<ApplicationQuitController>().AsSingle();

            // CopyIntoAllSubContainers gives every sub-container its own copy of these bindings
            // instead of one inherited from this context.
            Container.Bind<SceneContextLoader>().AsSingle().CopyIntoAllSubContainers();
            // ISceneContextLoader is only injected into the transitioner, and it resolves to the
            // SceneContextLoader bound just above.
            Container.Bind<ISceneContextLoader>().To<SceneContextLoader>().FromResolve().WhenInjectedInto<SceneContextLoaderSynchronizerTransitioner>().CopyIntoAllSubContainers();

            // Scene loader
            Container.BindInterfacesAndSelfTo<SceneContextLoaderSynchronizerTransitioner>().AsSingle()
                .WithArguments(sceneContextLoaderSettings).CopyIntoAllSubContainers();

            Debug.Log("===> Start Application");
            Debug.Log($"===> Graphics: device: {SystemInfo.graphicsDeviceName}, vendor: {SystemInfo.graphicsDeviceVendor}, version: {SystemInfo.graphicsDeviceVersion}, type: {SystemInfo.graphicsDeviceType}");

            // Instantiate unique services, factories
            // to avoid place it in the context since it's duplicated
            Container.DefaultParent = null;
            // Consumers that ask for a MonoBehaviour receive this installer.
            Container.Bind<MonoBehaviour>().FromInstance(this);
            Container.Bind<ExternalResources>().ToSelf().AsSingle();
            Container.Bind<ExternalApplicationLauncher>().ToSelf().AsSingle();

            Container.Bind<ConsoleDisplay>().FromInstance(consoleDisplay);

            Container.BindInterfacesTo<UnobservedTaskExceptionHandler>().AsSingle();

            Container.BindInterfacesTo<SceneLoadingLogger>().AsSingle();

            // Backend settings exist only when injected. In that case the backend's dev flag
            // follows the environment's dev flag.
            if (backendSettings != null)
            {
                Debug.Log($"===> AppInstaller: forward environmentSettings.isDev {environmentSettings.isDev} to backendSettings.isDev {backendSettings.isDev}");
                backendSettings.isDev = environmentSettings.isDev;
            }

            ScreenOrientationManagerInstaller.Install(Container);

            Container.BindInterfacesAndSelfTo<JsonUtilitySerializer>().AsSingle();

            // Install data storage manager
            DataStorageManagerInstaller.Install(Container, dataStorageManagerSettings);

            // Has to be installed after DataStorageManager
            Container.Bind<ProductBundle>().FromInstance(productBundle).AsSingle();
            Container.BindInterfacesAndSelfTo<ProductManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<ProductSelectionController>().AsSingle();
            // The claim-products installer adds its bindings to this same container.
            claimProductsInstaller.Install(Container);
            Container.BindInterfacesTo<ProductProfileCloudResourcePathProvider>().AsSingle();

            // has to be installed after FileLogger and PersistenceUtils
            AppDataStorageInstaller.Install(Container);

            // FrameCounter
            MemoryMonitorInstaller.Install(Container);

            // localization
            Container.BindInterfacesAndSelfTo<GlocalizationSettingsManager>().AsSingle();
            // Uses the account-services installer that was either injected or bound from the
            // inspector value earlier in this method.
            accountServicesInstaller.Install(Container);
            Container.BindInterfacesAndSelfTo<ProductProfileMetadataStorer>().AsSingle();
            Container.BindInterfacesAndSelfTo<ProfileMetadataManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<ProductProfileController>().AsSingle();

            Container.BindInterfacesTo<ProfileStorageRemover>().AsSingle();

            Container.BindInterfacesAndSelfTo<OAuthRedirectionController>().AsSingle();

            Container.BindInterfacesAndSelfTo<LocaleAppCatalogController>().AsSingle();

            // install achievements
            var achievementLoaders = new List<Type>()
            {
                typeof(Activities.SushiArray_Sandbox.Achievements.AchievementSushiArrayLoader),
                typeof(Activities.NumberlineStrategy_Sandbox.Achievements.AchievementNumberLineStrategySolveLoader),
                typeof(Activities.NumberlineStrategy_Sandbox.Achievements.AchievementNumberLineStrategyReproduceLoader),
                typeof(AchievementTextBasedLoader),
                typeof(AchievementMultBoxLoader),
                typeof(AchievementPlaceValueLoader),
                typeof(AchievementSushiLoader),
                typeof(AchievementLongAdditionLoader),
                typeof(AchievementNoomFenceLoader),
                typeof(AchievementGroupingMachineLoader),
                typeof(AchievementGeometryBoardLoader),
                typeof(AchievementGeometryBoardShapeLoader),
                typeof(AchievementGeometryBoardMoveDataLoader),
                typeof(AchievementResourceLoader)
            };

            AchievementLoaderInstaller.Install(Container, achievementLoaders);

            // Install entities
            Container.BindInterfacesAndSelfTo<EntityManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<EntitySystemManager>().AsSingle();

            // installs

            Container.Bind<MultiTouchMgr>().AsSingle();
            Container.BindInterfacesAndSelfTo<ColorBundle>().FromInstance(colorBundle);
            Container.Bind<TagIconBundle>().FromInstance(tagIconBundle);
            // FromInstance alone does not run injection on the asset, so it is queued to have its
            // [Inject] members filled.
            Container.QueueForInject(tagIconBundle);

            Container.Bind<DemoManager>().AsSingle();
            Container.Bind<UserSession.UserTeacherPlaySessionManager>().AsSingle();

            Container.BindInterfacesTo<TalreLin.School.Localization.Bridge.ThreadLocaleHandler>().AsSingle();
            Container.BindInterfacesTo<TalreLin.School.Localization.Bridge.SoundLocaleHandler>().AsSingle();
            Container.BindInterfacesTo<TalreLin.School.Localization.SchoolProfileLocaleManager>().AsSingle();

            // Resolving here builds GlocalizationSettingsManager during installation, so all of
            // its dependencies must be bound above this line.
            Container.Resolve<GlocalizationSettingsManager>().SetGlocaleSettings(glocalizationSettings, true);

            Container.Bind<BookInfoBundleStorer>().AsSingle();
        }

        public override void Start()
        {
            // Time.realtimeSinceStartup as a TimeSpan string. For example, 4.5 seconds is logged
            // as "00:00:04.5000000".
            Container.Resolve<IAnalytics>().LogEvent("Calculate Launch Time", new Dictionary<string, object>
            {
                { "time", TimeSpan.FromSeconds(Time.realtimeSinceStartup).ToString() }
            });

            AA.Utils.Logger.ActiveChannel("Solver", false);
            AA.Utils.Logger.ActiveChannel("Simplification", false);
            Application.targetFrameRate = 30;

            touchManager = Container.Resolve<MultiTouchMgr>();
            // Objects on these named layers are skipped by the touch manager.
            touchManager.RegisterIgnoredLayer("IgnoreTouch", "Packer", "Avoidance", "Nums", "Born", "SushiMerger", "Sushi");
        }

        void Update()
        {
            touchManager.Tick();
            // Touch and sound are ticked here every frame rather than by the container.
            NbrSoundMgr.Update();

            if (AppUtils.KeyDown(KeyCode.Space))
            {
                Screen.fullScreen = !Screen.fullScreen;
            }
        }

    }

}
