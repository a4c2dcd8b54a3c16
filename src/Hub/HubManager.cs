using TalreLin.School.Hub.Digipad;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Hub.ScreenCreation;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Hub
{
    /// <summary>Starts the hub: the digipad on the map, then the quiz and sandbox lists.</summary>
    public class HubManager : MonoBehaviour
    {
        [Inject] private HubConfig config = null;

        [SerializeField] private DigicodeManager digicodeManager;
        [SerializeField] private MapSceneryLinker map;
        [SerializeField] private QuizListManager quizListManager;
        [SerializeField] private SandboxListManager sandboxListManager;

        private void Start()
        {
            digicodeManager.Init(map);
            quizListManager.Initialize(config);
            sandboxListManager.Init(config);
        }
    }
}
