/*
 * Assembles the card-line game in code. It builds inactive level and card prefabs and a level
 * selector driven by a horizontal scroll snap. It also builds a board whose view manager holds the
 * game deck and the hand, a failure popup, and the game component that ties levels, board,
 * feedback, hearts and timer together. The scene context then runs with the card-line installer.
 * The camera, Make, Run and Deck helpers are shared with the example scene.
 */
using TalreLin.School.Activities.CardLine;
using TalreLin.School.Activities.CardLine.Card.View;
using TalreLin.School.Activities.CardLine.Card.View.Deck;
using TalreLin.School.Activities.CardLine.CardLine;
using TalreLin.School.Activities.CardLine.Game;
using TalreLin.School.Activities.CardLine.Game.Level.View;
using TalreLin.School.Activities.CardLine.View.Heart;
using TalreLin.School.Activities.CardLine.View.Timer;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Zenject;

namespace Example
{
    // The card-line scene. Screen points are world points: the game deck is centred at (500, 400), the hand
    // at (500, 150), cards 100 apart. A card dropped on the game deck at x goes after the cards left of x
    // (one card at 500: drop at 450 to put it before, 550 after). Levels are Level1..3, browsed with Prev/Next.
    public static class CardLineScene
    {
        public static void Build()
        {
            AppScene.StartProject();
            MakeCamera();
            GameObject prefabs = Make("Prefabs");
            prefabs.SetActive(false);
            GameObject level = Make("Level", prefabs), stars = Make("Stars", level);
            LevelView levelView = level.AddComponent<LevelView>().Set("text", Make("Label", level).AddComponent<Text>())
                .Set("capturedStar", Make("Star", stars).transform).Set("notCapturedStar", Make("NoStar", stars).transform)
                .Set("locker", Make("Lock", level).transform).Set("button", level.AddComponent<Button>());
            GameObject card = Make("Card", prefabs);
            CardView cardView = card.AddComponent<CardView>().Set("text", card.AddComponent<Text>());

            GameObject selector = Make("Selector"), viewer = Make("Viewer", selector);
            // Prev and Next are children of the viewer, not of Pages, so they are not among the
            // page children renamed Level1, Level2 and so on below.
            HorizontalScrollSnap snap = Make("Pages", viewer).AddComponent<HorizontalScrollSnap>();
            snap.PrevButton = Btn("Prev", viewer).gameObject;
            snap.NextButton = Btn("Next", viewer).gameObject;
            LevelViewer levelViewer = viewer.AddComponent<LevelViewer>().Set("horizontalScrollSnap", snap)
                .Set("levelViewPrefab", levelView).Set("buttonsCanvasGroup", viewer.AddComponent<CanvasGroup>())
                .Set("titleText", Make("Title", viewer).AddComponent<Text>());
            LevelViewSystem levels = selector.AddComponent<LevelViewSystem>().Set("levelViewer", levelViewer)
                .Set("shutDownAppButton", Make("Home", selector)).Set("shutDownLevelSessionButton", Btn("Back", selector))
                .Set("settings", new LevelViewSystem.Settings { changeLevel = Clip("page"), launchLevel = Clip("launch") });

            GameObject game = Make("Game"), board = Make("Board", game), popup = Make("Popup", game);
            CardDeckManager decks = board.AddComponent<CardDeckManager>();
            CardLineViewManager view = board.AddComponent<CardLineViewManager>().Set("deckManager", decks)
                .Set("gameDeck", Deck("GameDeck", board, 500, 400)).Set("playerDeck", Deck("Hand", board, 500, 150))
                .Set("cardPrefab", cardView).Set("boardIcon", Make("Icon", board).AddComponent<Image>());
            CardLineManager manager = game.AddComponent<CardLineManager>().Set("viewManager", view)
                .Set("settings", new CardLineManager.Settings { audioWin = Clip("win"), audioLose = Clip("lose") });
            LevelFailedPopUp failed = popup.AddComponent<LevelFailedPopUp>()
                .Set("text", Make("PopupText", popup).AddComponent<Text>()).Set("button", Btn("Replay", popup));
            // Starts hidden, after its text and Replay button have been given to the popup
            // component.
            popup.SetActive(false);
            GameObject feedback = Make("Feedback", game), hearts = Make("Hearts", game), timer = Make("Timer", game);
            game.AddComponent<CardLineGame>().Set("levelViewSystem", levels).Set("cardLineManager", manager)
                .Set("music", Make("Music").AddComponent<AudioSource>())
                .Set("animEnd", feedback.AddComponent<FeedbackPlayer>().Set("particles", feedback.AddComponent<ParticleSystem>()))
                .Set("heartCounter", hearts.AddComponent<HeartCounterView>().Set("text", hearts.AddComponent<Text>()))
                .Set("levelFailedPopUp", failed).Set("stepText", Make("Step", game).AddComponent<Text>())
                .Set("timer", timer.AddComponent<TimerView>().Set("text", timer.AddComponent<Text>()))
                .Set("settings", new CardLineGame.Settings { audioLose = Clip("timeout"), audioSpawnHearts = Clip("hearts") });

            GameObject context = Make("Context");
            Run(context, context.AddComponent<CardLineInstaller>());
            // The level cards are clones of one prefab: they get their own names once the game has added them.
            EngineLoop.WhenReady(() => snap.transform.childCount > 0, () =>
            {
                for (int i = 0; i < snap.transform.childCount; i++) snap.transform.GetChild(i).name = "Level" + (i + 1);
            });
        }

        // A camera that maps world points to the same screen points, with the audio source sounds play on.
        internal static void MakeCamera()
        {
            GameObject camera = Make("Camera");
            camera.tag = "MainCamera";
            Camera cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            // An orthographic size of half the screen height makes one world unit one pixel. With
            // a 1080-pixel screen the view spans 1080 units. Centring the camera at (width/2,
            // height/2) puts world (0, 0) at the bottom-left corner, so world and screen points
            // match.
            cam.orthographicSize = Screen.height / 2f;
            camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
            camera.AddComponent<AudioSource>();
        }

        /// <summary>
        /// The installers array replaces the context's list, so a call with none runs the context
        /// with no installers.
        /// </summary>
        internal static void Run(GameObject context, params MonoInstaller[] installers)
        {
            SceneContext scene = context.AddComponent<SceneContext>();
            scene.Installers = installers;
            scene.Run();
        }

        internal static GameObject Make(string name, GameObject parent = null)
        {
            GameObject made = new GameObject(name);
            if (parent != null) made.transform.SetParent(parent.transform, false);
            return made;
        }

        /// <summary>
        /// Places the deck at a world point, which the camera above maps to the same screen point.
        /// The width defaults to 1000 and the height is fixed at 150.
        /// </summary>
        internal static CardDeck Deck(string name, GameObject parent, float x, float y, float width = 1000)
        {
            GameObject deck = Make(name, parent);
            deck.transform.position = new Vector3(x, y, 0);
            ((RectTransform)deck.transform).sizeDelta = new Vector2(width, 150);
            return deck.AddComponent<CardDeck>();
        }

        static Button Btn(string name, GameObject parent) => Make(name, parent).AddComponent<Button>();

        /// <summary>
        /// A clip made this way holds no sample data; only its name is set.
        /// </summary>
        static AudioClip Clip(string name) => new AudioClip { name = name };
    }
}
