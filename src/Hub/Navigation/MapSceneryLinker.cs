using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Navigation
{
    /// <summary>The scrolling map: its scroll is the savable position, its path is drawn through the steps.</summary>
    public class MapSceneryLinker : MonoBehaviour, ISceneryLinker
    {
        [SerializeField] private ScrollRect scroller;
        [SerializeField] private SplineDotDrawer path;
        [SerializeField] private List<Transform> steps;

        public float SavablePosition => scroller.verticalNormalizedPosition;

        private void Start() => Refresh();

        public void Refresh() => path.Draw(steps);
    }
}
