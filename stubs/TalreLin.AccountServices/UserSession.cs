// Stands in for the account services' teacher play session: the normal start loads the start scene through a transition.
using Cysharp.Threading.Tasks;
using TalreLin.Transitions;
using UnityEngine.SceneManagement;

namespace TalreLin.AccountServices.UserSession
{
    public class UserTeacherPlaySessionManager
    {
        protected readonly ITransitionerManager transitionerManager;

        public UserTeacherPlaySessionManager(ITransitionerManager transitionerManager)
        {
            this.transitionerManager = transitionerManager;
        }

        public virtual UniTask Start()
        {
            return transitionerManager.Transition(token =>
            {
                SceneManager.LoadScene("ScStart");
                return UniTask.CompletedTask;
            });
        }
    }
}
