using UnityEngine;

namespace TalreLin.School.Activities.AlgoBot_Sandbox
{
    /// <summary>
    /// A grid layout of Rows rows.
    /// </summary>
    public class DynamicGridLayout : MonoBehaviour
    {
        public int Rows { get; set; }
    }
}
