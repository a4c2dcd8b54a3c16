// Stands in for the maker's transitions library: a transition runs its work at once, with no screen fade.
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.Transitions
{
    public interface ITransitionerManager
    {
        UniTask Transition(Func<CancellationToken, UniTask> transition);
    }

    public class TransitionerManager : ITransitionerManager
    {
        public UniTask Transition(Func<CancellationToken, UniTask> transition)
        {
            return transition(CancellationToken.None);
        }
    }

    public class SceneTransitioner
    {
        [Serializable]
        public class Settings
        {
        }
    }
}
