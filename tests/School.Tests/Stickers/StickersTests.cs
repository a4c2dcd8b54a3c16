/*
 * These xUnit tests build the stickers scene, drive it through the engine loop and simulated
 * input, and check the results: dragging, dropping stickers between the root and nested desks,
 * scaling, move bounds, path tracking, the worm's eyes and double taps. Each test calls Start
 * first, then finds objects by name. Event handlers append strings to the shared log, and the
 * tests compare the order of those strings. Positions are checked against world coordinates with a
 * small tolerance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using TalreLin.School.Stickers.Views.Desktop;
using TalreLin.School.Stickers.Views.Movable;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace School.Tests.Stickers
{
    public class StickersTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty log.
        /// </summary>
        private readonly List<string> log = new List<string>();

        // The stickers scene: Desk holds Star (-5,2), Moon (-5,-1) and Box (4,0, 6 x 6) with Sun.
        private Container Start()
        {
            EngineLoop.Reset();
            // A new GUID-named folder under the temp path gives each test a persistent data path
            // that no earlier run has used.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "stickers-" + Guid.NewGuid()));
            StickersScene.Build();
            // Running until idle lets the scene's startup work finish before the test reads or
            // moves anything.
            EngineLoop.RunUntilIdle();
            return Get<Container>("Desk");
        }

        private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

        private static Transform At(string name) => GameObject.Find(name).transform;

        /// <summary>
        /// The tolerance is 0.05 world units, and on failure the message shows the actual position.
        /// </summary>
        private static void Near(float x, float y, string name) => Assert.True(Vector3.Distance(new Vector3(x, y), At(name).position) < .05f, At(name).position.ToString());

        private static void Drag(string name, float x, float y)
        {
            // The world target is turned into a screen point, because the simulated drag works in
            // screen space.
            EngineInput.Drag(GameObject.Find(name), Camera.main.WorldToScreenPoint(new Vector3(x, y)));
            // The one-unit wait gives the drop, and any movement that follows it, time to finish
            // before the asserts.
            EngineLoop.Wait(1);
        }

        private void Log(Movable m)
        {
            m.MoveBegin += (s, p) => log.Add("begin");
            // Consecutive move events collapse into one "move" entry, so the number of frames a
            // drag spans does not change the log.
            m.Move += (s, p) => { if (log.LastOrDefault() != "move") log.Add("move"); };
            m.DragEnd += (s, p) => log.Add("drag end");
            m.MoveEnd += (s, p) => log.Add("end");
        }

        [Fact]
        public void DragFollowsThePointerAndRaisesTheMoveEvents()
        {
            Start();
            Log(Get<Movable>("Moon"));
            Drag("Moon", -2, -1);
            Assert.Equal(new[] { "begin", "move", "drag end", "end" }, log);
            Near(-2, -1, "Moon");
        }

        [Fact]
        public void SetTargetAndResetToOriginMoveOverFramesAndFollowTheParent()
        {
            Start();
            Movable moon = Get<Movable>("Moon");
            Log(moon);
            // The origin is recorded as (-5,-1) while DeskItems is still unshifted.
            moon.SetOrigin(moon.transform.position);
            moon.SetTarget(new Vector3(-3, 0));
            EngineLoop.Wait(1);
            Near(-3, 0, "Moon");
            // Moving by SetTarget raises none of the logged events.
            Assert.Empty(log);
            At("DeskItems").position += new Vector3(1, 0);
            moon.ResetToOrigin(true);
            EngineLoop.Wait(1);
            // The origin follows the parent: (-5,-1) plus DeskItems' +1 x shift gives (-4,-1), and
            // this reset logs "move" and "end".
            Near(-4, -1, "Moon");
            Assert.Equal(new[] { "move", "end" }, log);
            moon.SetTargetLocal(new Vector3(-3, 0));
            EngineLoop.Wait(1);
            // The local target (-3,0) plus the parent's +1 shift lands at world (-2,0).
            Near(-2, 0, "Moon");
        }

        [Fact]
        public void DropOntoTheNestedDeskMovesTheStickerThereAtItsScale()
        {
            Container desk = Start();
            float hover = 0;
            // The handler captures the scale that Box reports for the sticker while it hovers over
            // Box.
            Get<Container>("Box").onElementRollIn += (c, e, p) => hover = e.GetComponent<MovableScaler>().GetOriginalScale();
            desk.onElementRemoved += (c, e) => log.Add(e.name + " left " + c.name);
            desk.onElementAdded += (c, e) => log.Add(e.name + " joined " + c.name);
            // Box spans x 1 to 7 (centre 4, width 6), so x 1.5 is inside it.
            Drag("Star", 1.5f, 0); // lifted just inside Box's left edge
            Assert.Equal(0.5f, hover);
            Assert.Equal("BoxItems", At("Star").parent.name);
            Assert.Equal(0.5f, At("Star").localScale.x);
            // Both entries arrive through Desk's handlers, even though Box is the container that
            // receives Star.
            Assert.Equal(new[] { "Star left Desk", "Star joined Box" }, log);
        }

        [Fact]
        public void DropOutOfTheNestedDeskReturnsToTheRootDeskAtItsScale()
        {
            Container desk = Start();
            desk.onElementRemoved += (c, e) => log.Add(e.name + " left " + c.name);
            // Sun starts in Box, and x -4 lies outside Box's range of 1 to 7.
            Drag("Sun", -4, 0);
            Assert.Equal("DeskItems", At("Sun").parent.name);
            Assert.Equal(1f, At("Sun").localScale.x);
            Assert.Equal(new[] { "Sun left Box" }, log);
        }

        [Fact]
        public void StickerGrowsWhileDraggedAndShrinksBack()
        {
            Container desk = Start();
            float grown = 0;
            // The scale is read at move end, while the sticker is still grown to 1.5. After the
            // drop it is back to 1.
            desk.onElementMoveEnd += (c, e, p) => grown = e.transform.localScale.x;
            Drag("Moon", -2, -1);
            Assert.Equal(1.5f, grown);
            Assert.Equal(1f, At("Moon").localScale.x);
        }

        [Fact]
        public void ElementScaleReachesTheNestedDeskThroughItsOwnScale()
        {
            Start().SetElementScale(2);
            EngineLoop.Wait(1);
            Assert.Equal(2f, At("Moon").localScale.x);
            // Box and the Sun inside it keep a local scale of 1, while Moon takes the new element
            // scale of 2.
            Assert.Equal(1f, At("Box").localScale.x);
            Assert.Equal(1f, At("Sun").localScale.x);
        }

        [Fact]
        public void PreventElementRemoveKeepsTheStickerAndSpringsItBack()
        {
            // With removal prevented, the drop on Box is refused, and Star returns to its start at
            // its desk scale.
            Start().SetPreventElementRemove(true);
            Drag("Star", 4, 0);
            Assert.Equal("DeskItems", At("Star").parent.name);
            Near(-5, 2, "Star");
            Assert.Equal(1f, At("Star").localScale.x);
        }

        [Fact]
        public void DragStaysWithinTheMoveBounds()
        {
            Start();
            Movable moon = Get<Movable>("Moon");
            moon.moveBoundsEnabled = true;
            // The bounds cover x -6 to -4 and y -2 to 0, so the target (0,3) is clamped to the
            // corner (-4,0).
            moon.moveBounds = new Bounds(new Vector3(-5, -1), new Vector3(2, 2));
            Drag("Moon", 0, 3);
            Near(-4, 0, "Moon");
        }

        [Fact]
        public void TrackerStartsAFreshPathOnEachMoveAndDropsOldSamples()
        {
            Start();
            // The test keeps a reference to the tracker's list and reads it again after later
            // moves.
            var path = Get<MovableTracker>("Star").TrackPositions;
            Drag("Star", -3, 2);
            float firstEnd = Time.time;
            Assert.NotEmpty(path);
            EngineInput.Drag(GameObject.Find("Star"), Camera.main.WorldToScreenPoint(new Vector3(-5, 2)));
            Assert.NotEmpty(path);
            // No wait follows the second drag, so every sample being newer than the first drag's
            // end shows that the earlier samples were dropped.
            Assert.All(path, p => Assert.True(p.time > firstEnd));
            EngineLoop.Wait(3);
            Assert.Empty(path);
        }

        [Fact]
        public void WormLooksAtThePointerAndBlinks()
        {
            Start();
            EngineInput.Click(GameObject.Find("Sun"));
            var states = new HashSet<bool>();
            // Over 90 frames, exactly one of EyeShut and Iris is enabled in every frame, and both
            // eye states must appear.
            for (int i = 0; i < 90; i++)
            {
                EngineLoop.Frame();
                states.Add(Get<Image>("EyeShut").enabled);
                Assert.NotEqual(Get<Image>("EyeShut").enabled, Get<Image>("Iris").enabled);
            }
            Vector3 look = At("Iris").position - At("Worm").position;
            // The iris sits about 0.3 units from the worm, up and to the right of it.
            Assert.InRange(look.magnitude, .28f, .31f);
            Assert.True(look.x > 0 && look.y > 0);
            Assert.Equal(2, states.Count);
        }

        [Fact]
        public void DoubleTapRaisesTapAndBringsToFrontButNotAfterADrag()
        {
            Container desk = Start();
            Get<Element>("Moon").onTap += e => log.Add("Moon");
            desk.onTap += c => log.Add("Desk");
            EngineInput.Click(GameObject.Find("Moon"), 2);
            EngineInput.Click(GameObject.Find("Desk"), 2);
            // Desk has three stickers, so index 2 is the front-most place.
            Assert.Equal(2, At("Moon").GetSiblingIndex());
            Get<Movable>("Moon").OnBeginDrag(new PointerEventData(null) { position = Camera.main.WorldToScreenPoint(new Vector3(-5, -1)) });
            // A double click that comes after a drag began raises no tap, so only the two earlier
            // taps are logged.
            Get<Element>("Moon").OnPointerClick(new PointerEventData(null) { clickCount = 2 });
            Assert.Equal(new[] { "Moon", "Desk" }, log);
        }
    }
}
