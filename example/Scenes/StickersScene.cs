/*
 * Builds a sticker desk scene with a camera, a root desk container and a nested box desk. The root
 * desk's items child holds the stickers and the box, each sticker gets a movable element and a
 * scaler, Star also gets a tracker, and the worm gets its eye images. Container and element events
 * print lines, so drags, taps and additions show up in the output. Command adds moving a sticker
 * from code and waiting until it stops, and printing Star's tracked samples.
 */
using System;
using System.Globalization;
using System.Linq;
using TalreLin.School.Stickers.Views.Desktop;
using TalreLin.School.Stickers.Views.Entities;
using TalreLin.School.Stickers.Views.Movable;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    // The stickers desk: the root desk "Desk" (16 x 9 units, the whole screen of 1920 x 1080 pixels) holds
    // Star (tracked), Moon and the nested desk "Box" (6 x 6 units at screen 1392,540) with Sun; the worm's eye
    // follows the pointer. "drag Star 1392 540" drops Star into Box; "path" prints Star's tracked path;
    // "move Star 300 300" sends Star there from code.
    public static class StickersScene
    {
        public static void Build()
        {
            AppScene.StartProject();
            GameObject eye = Make("MainCamera", null, 0, 0);
            eye.transform.position = new Vector3(0, 0, -10);
            eye.tag = "MainCamera";
            eye.AddComponent<Camera>().orthographic = true;

            // Desk creates the items child as the desk's first child, which is why GetChild(0)
            // finds it here and for Box below.
            Container desk = Desk(Make("Desk", Make("Stage", null, 0, 0), 0, 0), 16, 9);
            GameObject items = desk.transform.GetChild(0).gameObject;
            Element star = Sticker(Make("Star", items, -5, 2));
            star.gameObject.AddComponent<MovableTracker>().Set("movable", star.Movable);
            Sticker(Make("Moon", items, -5, -1));
            // Box is a sticker on the desk before it becomes a desk itself. Desk reuses a Movable
            // already on the object and adds one only if none is found.
            Container box = Desk(Sticker(Make("Box", items, 4, 0)).gameObject, 6, 6);
            Sticker(Make("Sun", box.transform.GetChild(0).gameObject, 4, 1.5f));
            // One roll-in handler is shared by both desks. A sticker entering either desk prints
            // that container's name and the sticker's current x scale.
            Container.ContainerElementPositionEvent rollIn = (c, e, p) => Console.WriteLine(e.name + " over " + c.name + ", scale " + F(e.transform.localScale.x));
            desk.onElementRollIn += rollIn;
            box.onElementRollIn += rollIn;
            // Move-end, added and tap events are subscribed only on the root desk, not on Box.
            desk.onElementMoveEnd += (c, e, p) => Console.WriteLine(e.name + " let go at scale " + F(e.transform.localScale.x));
            desk.onElementAdded += (c, e) => Console.WriteLine(e.name + " added to " + c.name);
            desk.onTap += c => Console.WriteLine(c.name + " tapped");

            GameObject worm = Make("Worm", null, -5, -3.5f);
            worm.AddComponent<Worm>().Set("eyeOpenedImage", Make("EyeWhite", worm, -5, -3.5f).AddComponent<Image>())
                .Set("eyeIrisImage", Make("Iris", worm, -5, -3.5f).AddComponent<Image>())
                .Set("eyeClosedImage", Make("EyeShut", worm, -5, -3.5f).AddComponent<Image>())
                .Set("irisRadius", .3f).Set("irisSpeed", 10f);
            new GameObject("SceneContext").AddComponent<SceneContext>().Run();
        }

        // path: Star's tracked path (count, first and last sample). move NAME X Y: the sticker heads for screen point X, Y.
        public static bool Command(string[] words)
        {
            if (words[0] == "move")
            {
                Movable movable = Program.Find(words[1]).GetComponent<Movable>();
                // X and Y are screen pixels. The main camera turns them into the world point the
                // sticker moves toward.
                movable.SetTarget(Camera.main.ScreenToWorldPoint(new Vector3(Program.Number(words[2]), Program.Number(words[3]))));
                EngineLoop.WhenReady(() => !movable.Moving, () => { }); // frames run until the sticker gets there
                return true;
            }
            if (words[0] != "path") return false;
            var path = GameObject.Find("Star").GetComponent<MovableTracker>().TrackPositions;
            // An empty path prints only the count, for example "Star path: 0 points". Otherwise
            // the first and last samples follow.
            Console.WriteLine("Star path: " + path.Count + " points" + (path.Count == 0 ? "" : ", from " + Point(path.First()) + " to " + Point(path.Last())));
            return true;
        }

        private static string Point(MovableTracker.TrackPosition p) => "(" + F(p.position.x) + ", " + F(p.position.y) + ") at " + F(p.time) + " s";

        /// <summary>
        /// Prints at most two decimals and drops trailing zeros: 1.5 prints 1.5, 2 prints 2 and
        /// 0.333 prints 0.33.
        /// </summary>
        private static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// The position is set in world space after parenting, so the object keeps the given
        /// coordinates whatever its parent's position is.
        /// </summary>
        private static GameObject Make(string name, GameObject parent, float x, float y)
        {
            GameObject made = new GameObject(name);
            if (parent != null)
                made.transform.SetParent(parent.transform, false);
            made.transform.position = new Vector3(x, y);
            return made;
        }

        /// <summary>
        /// Width and height are in world units. The items child starts at the desk's own world
        /// position.
        /// </summary>
        private static Container Desk(GameObject desk, float width, float height)
        {
            ((RectTransform)desk.transform).sizeDelta = new Vector2(width, height);
            return desk.AddComponent<Container>().Set("movable", desk.GetComponent<Movable>() ?? desk.AddComponent<Movable>())
                .Set("elementContainer", Make(desk.name + "Items", desk, desk.transform.position.x, desk.transform.position.y).transform);
        }

        private static Element Sticker(GameObject sticker)
        {
            // Every sticker prints "NAME tapped" when it is tapped, separate from the desk's own
            // tap line.
            Element element = sticker.AddComponent<Element>().Set("movable", sticker.GetComponent<Movable>());
            sticker.AddComponent<MovableScaler>().Set("movable", element.Movable);
            element.onTap += e => Console.WriteLine(e.name + " tapped");
            return element;
        }
    }
}
