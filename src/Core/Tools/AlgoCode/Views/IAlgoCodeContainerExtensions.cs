/*
 * Extension helpers for the container interfaces: one picks a container based on how many children
 * it already holds, and one counts actions recursively through nested action containers.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public static class IAlgoCodeContainerExtensions
    {
        /// <summary>
        /// Passes ChildrenCount as the index, so an implementation can choose a slot by how full it
        /// is.
        /// </summary>
        public static RectTransform GetContainer(this IAlgoCodeNodeContainer me)
        {
            return me.GetContainer(me.ChildrenCount);
        }

        /// <summary>
        /// Each direct child counts 1, and a child that is itself an action container adds its own
        /// recursive count. For example, a plain action plus a container holding two actions gives
        /// 1 + (2 + 1) = 4. Children with no IAlgoCodeNodeActionContainer count 1 even if they are
        /// not node views.
        /// </summary>
        public static int GetRecursiveActionCount(this IAlgoCodeNodeActionContainer me)
        {
            int actionCount = 0;
            for (int i = 0; i < me.ActionContainer.childCount; ++i)
            {
                IAlgoCodeNodeActionContainer actionContainer = me.ActionContainer.GetChild(i).GetComponent<IAlgoCodeNodeActionContainer>();
                if (actionContainer != null)
                {
                    actionCount += actionContainer.GetRecursiveActionCount() + 1;
                }
                else
                {
                    ++actionCount;
                }
                
            }
            return actionCount;
        }
    }
}
