// Stands in for the account services installers: binds sign-in, transitions, treatments and analytics, then runs the profile installer asset.
using System;
using TalreLin.Analytics;
using TalreLin.Transitions;
using TalreLin.Treatments;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using VALROVIA.LoginAccess;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.AccountServices.Installers
{
    public class AccountServicesScriptableInstaller : ScriptableObject
    {
        [SerializeField]
        private ProfileManagerScriptableInstaller profileManagerInstaller;

        public void Install(DiContainer container)
        {
            container.Bind<IAnalytics>().To<ConsoleAnalytics>().AsSingle();
            container.Bind<TeacherAccess.TeacherMode>().AsSingle();
            container.BindInterfacesAndSelfTo<LoginAccessController>().AsSingle();
            container.Bind<ITransitionerManager>().To<TransitionerManager>().AsSingle();
            container.Bind<TreatmentsManager>().AsSingle();
            container.Bind<ISceneContextLoader>().To<SceneContextLoader>().FromResolve().WhenInjectedInto<UserSession.UserTeacherPlaySessionManager>();
            profileManagerInstaller.Install(container);
        }
    }

    public class BackendScriptableInstaller : ScriptableObject
    {
        [Serializable]
        public class Settings
        {
            public bool isDev;
            public bool useStubs;
        }
    }

    public abstract class ProfileManagerScriptableInstaller : ScriptableObject
    {
        protected DiContainer Container { get; private set; }

        public void Install(DiContainer container)
        {
            Container = container;
            container.Inject(this);
            InstallProfileManager();
            InstallProfileSessionManager();
        }

        protected abstract void InstallProfileManager();

        protected abstract void InstallProfileSessionManager();
    }

    public class ProfileManagerStorer
    {
        public ProfileManagerStorer(IFullDataStorage storage)
        {
        }
    }
}
