/*
 * A node container view that also offers a RectTransform for action views.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeNodeActionContainer : IAlgoCodeNodeContainer
    {
        RectTransform ActionContainer { get; }
    }
}
