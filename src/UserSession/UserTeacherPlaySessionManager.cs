/*
 * Starts a teacher play session after login and chooses between the demo scene and the base
 * session manager's normal flow. It clears the demo flags and sets the treatments account id to
 * the current user. It then queries demo subscription and, only for subscribed users, demo
 * completion. The demo scenes load only when demoManager.IsDemoMode holds and the subscription
 * query did not throw.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.Diagnostics.Logs.Zenject;
using TalreLin.School.Demo;
using TalreLin.Treatments;
using TalreLin.Transitions;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine.SceneManagement;
using VALROVIA.LoginAccess;
using Zenject;

namespace TalreLin.School.UserSession
{
    public class UserTeacherPlaySessionManager : AccountServices.UserSession.UserTeacherPlaySessionManager
    {
        private readonly ISceneContextLoader sceneContextLoader;
        private readonly DemoManager demoManager;
        private readonly TreatmentsManager treatmentsManager;
        private readonly LazyInject<ILoginAccessController> loginAccessController;

        public UserTeacherPlaySessionManager(ITransitionerManager transitionerManager, ISceneContextLoader sceneContextLoader, TreatmentsManager treatmentsManager, LazyInject<ILoginAccessController> loginAccessController, DemoManager demoManager) : base(transitionerManager)
        {
            this.sceneContextLoader = sceneContextLoader;
            this.treatmentsManager = treatmentsManager;
            this.loginAccessController = loginAccessController;
            this.demoManager = demoManager;
        }

        public override async UniTask Start()
        {
            // Reading Value resolves the lazy controller at session start; user.Id is read without
            // a check, so a user must be logged in by then.
            var user = loginAccessController.Value.CurrentUser;

            // Both flags are cleared first so values from an earlier session never survive into
            // this one.
            demoManager.UserHasCompletedDemo = false;
            demoManager.UserHasSubscribedDemo = false;

            // The account id is set before the demo queries that receive treatmentsManager.
            treatmentsManager.SetAccountID(user.Id);

            var demoFailed = false;

            try
            {
                if (await DemoManager.HasSubscribedDemoQueryAsync(treatmentsManager, CancellationToken.None))
                {
                    demoManager.UserHasSubscribedDemo = true;

                    try
                    {
                        // Completion is only queried for subscribed users; unsubscribed users keep
                        // UserHasCompletedDemo false.
                        if (await DemoManager.HasCompletedDemoQueryAsync(treatmentsManager, CancellationToken.None))
                        {
                            demoManager.UserHasCompletedDemo = true;
                        }
                    }
                    catch (Exception error)
                    {
                        // A failed completion query counts as completed and is logged, but
                        // demoFailed stays false, so the choice below still proceeds.
                        demoManager.UserHasCompletedDemo = true;
                        UnityEngine.Debug.LogException(new Exception($"Unexpected exception during demo treatment. {error.Message}", error));
                    }
                }
            }
            catch (Exception)
            {
                // Only the subscription query can land here, since the inner catch absorbs
                // completion errors. Both flags stay false and the base flow runs.
                demoFailed = true;
            }

            if (demoManager.IsDemoMode && !demoFailed)
            {
                await transitionerManager.Transition(async token =>
                {
                    // The demo profile context loads first, and ScDemo then loads as its child
                    // with LoadSceneMode.Single, both inside the transition.
                    var loadTask = sceneContextLoader.LoadSceneAsync("DemoProfileContext");
                    loadTask = (await loadTask).LoadSceneAsync("ScDemo", LoadSceneMode.Single, LoadSceneRelationship.Child);
                    await loadTask;
                });
            }
            else
            {
                await base.Start();
            }
        }

    }
}
