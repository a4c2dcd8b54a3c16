using UnityEngine;

namespace TalreLin.School.Activities.AlgoBot_Sandbox
{
    /// <summary>
    /// A cell of a DynamicGridLayout spanning Size columns and rows.
    /// </summary>
    public class GridElement : MonoBehaviour
    {
        public Vector2Int Size { get; set; }
    }
}
