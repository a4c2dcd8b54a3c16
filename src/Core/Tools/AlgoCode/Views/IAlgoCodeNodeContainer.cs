using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    /// <summary>
    /// A view that holds child views; GetContainer gives the slot for the child at index.
    /// </summary>
    public interface IAlgoCodeNodeContainer
    {
        int ChildrenCount { get; }

        RectTransform GetContainer(int index);
    }
}
