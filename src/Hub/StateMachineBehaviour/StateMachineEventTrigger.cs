/*
 * Invokes the StateEnter UnityEvent whenever the animator enters the state this behaviour is
 * attached to.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Hub.StateMachineBehaviour
{
    public class StateMachineEventTrigger : UnityEngine.StateMachineBehaviour
    {
        public UnityEvent StateEnter = new UnityEvent();

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateEnter.Invoke();
        }
    }
}
