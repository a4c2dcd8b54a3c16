/*
 * Connects the hub's scene pieces once, in Start: the digipad gets the map, both lists get the
 * injected config, and two buttons get handlers. The started-sandboxes button goes through
 * NavigationManager, which pushes the current screen so Back can return to it, activates the new
 * screen and only later builds its list. The sticker-zone button loads its scene through the
 * injected loader.
 */
using TalreLin.School.Hub.Digipad;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Hub.ScreenCreation;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub
{
    /// <summary>Starts the hub: the digipad on the map, the quiz and sandbox lists, then the started-labs and sticker-zone buttons.</summary>
    public class HubManager : MonoBehaviour
    {
        private const string StickerZoneSceneName = "ScStickerZone";

        [Inject] private HubConfig config = null;
        [Inject] private ISceneContextLoader sceneContextLoader = null;

        [SerializeField] private DigicodeManager digicodeManager;
        [SerializeField] private MapSceneryLinker map;
        [SerializeField] private QuizListManager quizListManager;
        [SerializeField] private SandboxListManager sandboxListManager;
        [SerializeField] private NavigationManager navigator;
        [SerializeField] private Button startedSandboxesButton;
        [SerializeField] private StickerZoneButton stickerZoneButton;

        private void Start()
        {
            digicodeManager.Init(map);
            quizListManager.Initialize(config);
            sandboxListManager.Init(config);
            // Passing -1 means the serialized transitionMilliseconds (300 by default), so the list
            // is built about 0.3 s after the screen becomes active, not before.
            startedSandboxesButton.onClick.AddListener(() => navigator.ChangeScreen(ScreenType.StartedSandboxes, -1, sandboxListManager.ConstructStartedSandboxList));
            stickerZoneButton.Click += () => sceneContextLoader.LoadSceneAsync(StickerZoneSceneName);
        }
    }
}
