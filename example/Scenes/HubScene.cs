/*
 * Builds the hub in code. An inactive asset holder gets the digipad skin and an activity card
 * template. The hub object gets its screens, a scrolling map with parallax layers and a dot path
 * through four steps, the main-screen triggers, and the session and list screens. The navigation,
 * digicode, list and hub managers are then wired to one another, and only the main screen starts
 * active. The hub installer receives the skin, the card template and the hub manager, and the
 * scene context runs it last.
 */
using System.Collections.Generic;
using TalreLin.School.Hub;
using TalreLin.School.Hub.Customizable;
using TalreLin.School.Hub.Digipad;
using TalreLin.School.Hub.Navigation;
using TalreLin.School.Hub.ScreenCreation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    // The hub. "magnifier" shows the digipad; key0..key9 type a code: a session code (4 digits, checked at once:
    // 1234, 2468, 4217, 5555 in the curriculum) or, after "teacher", the teacher code then "validate". The teacher
    // code is the one the "App" store keeps (persistent data/app.json, key "TeacherMode", json {"code":N}).
    // "back" goes back; "drag Map X Y" scrolls the map (it sits at 400,300). "slate", a lab card under "labs" and
    // "stickers" load their scene; "started" lists the labs launched so far.
    public static class HubScene
    {
        public static void Build()
        {
            AppScene.StartProject();
            GameObject assets = Make("Assets");
            assets.SetActive(false);
            // The digipad skin: each key's digit (DigicodeKey) under the object that has the key's EventTrigger.
            GameObject skin = Make("Skin", assets);
            // Keys are named key0 to key9 and their digits d0 to d9, so clicks go to the keyN
            // objects that carry the EventTrigger. The uint loop variable feeds keyValue directly.
            for (uint i = 0; i < 10; i++)
            {
                GameObject key = Make("key" + i, skin);
                key.AddComponent<EventTrigger>();
                GameObject digit = Txt("d" + i, key, i.ToString()).gameObject;
                digit.AddComponent<Image>();
                digit.AddComponent<DigicodeKey>().keyValue = i;
            }
            // Template for one masked digit, an asterisk text kept inactive under Assets and given
            // to the skinner.
            GameObject hidden = Txt("hidden", assets, "*").gameObject;
            hidden.AddComponent<Image>();
            skin.AddComponent<DigipadLinker>();
            skin.AddComponent<DigipadSkinner>().Set("hiddenCodeTemplate", hidden).Set("lastKeyColor", Color.cyan)
                .Set("aspectColors", new List<Color> { Color.white, Color.yellow, Color.green });
            GameObject card = Make("Card", assets), toggle = Make("toggle", card);
            Txt("state", toggle);
            toggle.SetActive(false);
            // The card and its hidden toggle become the activity card preset that the installer
            // receives below. The star child shows an asterisk.
            card.AddComponent<CardConfigurator>().Set("label", Txt("label", card)).Set("star", Txt("star", card, "*").gameObject)
                .Set("button", card.AddComponent<Button>()).Set("toggle", toggle.AddComponent<Button>());

            GameObject hub = Make("Hub"), screens = Make("Screens", hub), main = Make("Main", screens);
            Animator animator = hub.AddComponent<Animator>();
            // The map: a scroll view over a tall content with the ground, two parallax layers and the path.
            GameObject mapView = Make("Map", main), content = Make("Content", mapView), ground = Make("Ground", content);
            // Map is the only object placed in world space. A 600-tall view over 2000-tall content
            // leaves 1400 units of scrolling.
            mapView.transform.position = new Vector3(400, 300);
            Size(mapView, 600);
            Size(content, 2000);
            Size(ground, 2000);
            ScrollRect scroll = mapView.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)content.transform;
            mapView.AddComponent<ParallaxHandler>().Set("scroller", scroll).Set("referenceGround", ground.transform)
                .Set("otherGrounds", new List<RectTransform> { Size(Make("Far", content), 2000), Size(Make("Near", content), 2000) })
                .Set("otherGroundSpeeds", new List<float> { 0.25f, -0.5f });
            GameObject pathView = Make("Path", content);
            pathView.AddComponent<ParticleSystem>();
            SplineDotDrawer path = pathView.AddComponent<SplineDotDrawer>();
            path.useGivenControlPoint = false;
            path.parentTransforms = content.transform;
            path.distBetweenDot = 100;
            var steps = new List<Transform>();
            // The four steps rise from y = -800 to y = 800 inside the 2000-tall content,
            // alternating sides of the centre. Each is named from the list's count before it is
            // added, so the names run step0 to step3.
            foreach (Vector3 at in new[] { new Vector3(0, -800), new Vector3(200, -300), new Vector3(-150, 250), new Vector3(100, 800) })
            {
                steps.Add(Make("step" + steps.Count, content).transform);
                steps[steps.Count - 1].localPosition = at;
            }
            MapSceneryLinker map = mapView.AddComponent<MapSceneryLinker>().Set("scroller", scroll).Set("path", path).Set("steps", steps);
            EventTrigger magnifier = Trigger("magnifier", main), quizzes = Trigger("quizzes", main);
            EventTrigger slate = Trigger("slate", main), labs = Trigger("labs", main);
            Button started = Btn("started", main);
            GameObject stickers = Make("stickers", main), packs = Make("packs", stickers);
            StickerZoneButton stickerZone = stickers.AddComponent<StickerZoneButton>().Set("button", stickers.AddComponent<Button>())
                .Set("ZeroPacksState", Txt("noPacks", stickers, "no packs").transform).Set("MultiplePacksState", packs.transform)
                .Set("rotatingBackground", Make("spin", stickers).transform).Set("text", Txt("count", packs))
                .Set("rotationSpeed", 5f).Set("packCount", 3);

            GameObject session = Make("Session", screens);
            SessionHubManager sessionHub = session.AddComponent<SessionHubManager>().Set("title", Txt("title", session))
                .Set("activities", Txt("activities", session)).Set("locked", Txt("locked", session, "locked").gameObject);
            GameObject quizScreen = List("QuizList", screens, out ScrollRect quizScroll);
            GameObject labScreen = List("LabList", screens, out ScrollRect labScroll);
            GameObject startedScreen = List("StartedList", screens, out ScrollRect startedScroll);
            // This list is the navigator's screen order: Main, Session, StartedSessions, then the
            // quiz, lab and started lists.
            var screenList = new List<GameObject> { main, session, Make("StartedSessions", screens), quizScreen, labScreen, startedScreen };
            // Starting at index 1 leaves only Main active when the hub starts.
            for (int i = 1; i < screenList.Count; i++)
                screenList[i].SetActive(false);

            // Active while the hub starts, so the digipad links its keys; the navigator then hides it.
            GameObject pad = Make("Digipad", hub);
            NavigationManager navigator = hub.AddComponent<NavigationManager>().Set("screens", screenList)
                .Set("digipad", pad).Set("digipadAnimator", animator);
            Btn("back", hub).onClick.AddListener(navigator.Back);
            Button validate = Btn("validate", pad), delete = Btn("delete", pad), teacher = Btn("teacher", pad);
            // The same Animator on the hub is passed as both the digipad animator and the digipad
            // animation, and to the navigator above, so all three use one component.
            DigicodeManager digicode = hub.AddComponent<DigicodeManager>().Set("navigator", navigator)
                .Set("nbDigitSession", 4u).Set("nbDigitProf", 4u).Set("autoVerifySession", true).Set("hideCodeProf", true)
                .Set("codeDisplayer", Make("Code", pad).transform).Set("digipadContainer", Make("Keys", pad).transform)
                .Set("validateContour", Make("contour", validate.gameObject).AddComponent<Image>())
                .Set("validate", validate.gameObject.AddComponent<Image>()).Set("explanation", Txt("explain", pad))
                .Set("digipadAnimator", animator).Set("digipadAnim", animator)
                .Set("m_sessionHubManager", sessionHub).Set("magnifierMainScreenTrigger", magnifier);
            // These listeners are what link the pad buttons to the digicode manager. The manager
            // itself gets the validate Image, not the Button.
            validate.onClick.AddListener(digicode.VerifyCode);
            delete.onClick.AddListener(digicode.DeleteLastAdded);
            teacher.onClick.AddListener(() => digicode.SetProfCode(true));

            // Each list manager gets its trigger on the main screen and the scroll view of its own
            // list screen. The sandbox manager handles both the default labs list and the started
            // list.
            QuizListManager quizList = hub.AddComponent<QuizListManager>().Set("navigator", navigator).Set("quizListTrigger", quizzes)
                .Set("quizzListContainer", quizScroll.content).Set("quizzListScrollRect", quizScroll);
            SandboxListManager sandboxList = hub.AddComponent<SandboxListManager>().Set("navigator", navigator)
                .Set("slateTrigger", slate).Set("sandboxListTrigger", labs)
                .Set("startedSandboxesListContainer", startedScroll.content).Set("startedSandboxesListScrollRect", startedScroll)
                .Set("defaultSandboxesListContainer", labScroll.content).Set("defaultSandboxesListScrollRect", labScroll);
            HubManager hubManager = hub.AddComponent<HubManager>().Set("digicodeManager", digicode).Set("map", map)
                .Set("quizListManager", quizList).Set("sandboxListManager", sandboxList)
                .Set("navigator", navigator).Set("startedSandboxesButton", started).Set("stickerZoneButton", stickerZone);

            GameObject context = Make("Context");
            SceneContext scene = context.AddComponent<SceneContext>();
            // The hub installer sits on the context's own object and is its only installer.
            scene.Installers = new MonoInstaller[]
            {
                context.AddComponent<HubInstaller>().Set("config", new HubConfig { digipadSkinn = skin })
                    .Set("presets", new HubPresset { activityCard = card }).Set("hubManager", hubManager)
            };
            scene.Run();
        }

        private static GameObject Make(string name, GameObject parent = null)
        {
            GameObject made = new GameObject(name);
            if (parent != null)
                made.transform.SetParent(parent.transform, false);
            return made;
        }

        /// <summary>
        /// Every sized rect is 800 wide and only the height varies. The rect is returned so the
        /// parallax layers can be built inline.
        /// </summary>
        private static RectTransform Size(GameObject made, float height)
        {
            var rect = (RectTransform)made.transform;
            rect.sizeDelta = new Vector2(800, height);
            return rect;
        }

        /// <summary>
        /// A label stays an empty string unless text is given.
        /// </summary>
        private static Text Txt(string name, GameObject parent, string text = "")
        {
            Text made = Make(name, parent).AddComponent<Text>();
            made.text = text;
            return made;
        }

        /// <summary>
        /// Triggers and buttons are text objects labelled with their own name, so the label shown
        /// and the name used in commands agree.
        /// </summary>
        private static EventTrigger Trigger(string name, GameObject parent) => Txt(name, parent, name).gameObject.AddComponent<EventTrigger>();

        private static Button Btn(string name, GameObject parent) => Txt(name, parent, name).gameObject.AddComponent<Button>();

        // A list screen: a scroll view whose content holds the list.
        private static GameObject List(string name, GameObject parent, out ScrollRect scroll)
        {
            GameObject screen = Make(name, parent);
            scroll = screen.AddComponent<ScrollRect>();
            // The content is a child named after the screen with "Items" added, for example
            // QuizListItems.
            scroll.content = (RectTransform)Make(name + "Items", screen).transform;
            return screen;
        }
    }
}
