using UnityEngine;

namespace TalreLin.School.Core.Activities
{
    /// <summary>
    /// Base of an activity's main behaviour.
    /// </summary>
    public class ActivityController : MonoBehaviour
    {
    }
}
