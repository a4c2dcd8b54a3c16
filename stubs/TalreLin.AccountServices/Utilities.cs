// Stands in for the maker's account utilities (TalreLin.AccountServices.Utilities).
using UnityEngine;

namespace TalreLin.AccountServices.Utilities
{
    public class TimedButton : MonoBehaviour { }
}
