/*
 * Builds the hub scene on a new persistent folder whose app.json already holds a TeacherMode
 * entry, then drives it by clicking named objects. The tests cover the digipad for session and
 * teacher codes, the teacher quiz list, the sandbox lists, the map path and scenery layers, and
 * the sticker zone button. Start redirects the console into the log only after the scene has
 * settled, so assertions see just what the clicks print, and it returns the scene container so
 * tests can resolve StatusManager and TeacherMode. Click runs the engine until idle after each
 * click, so every assertion sees the click's full effect.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Progression;
using TalreLin.School.Hub.Digipad;
using TalreLin.School.Hub.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace School.Tests.Hub
{
    public class HubTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own log.
        /// </summary>
        private readonly StringWriter log = new StringWriter();

        // The hub scene, with the teacher code and mode state a user keeps in the "App" store.
        private DiContainer Start(int teacherCode = 0, bool teacherOn = false)
        {
            EngineLoop.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "hub-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            Directory.CreateDirectory(Path.Combine(dir, "data"));
            // The entry's json field is itself a JSON string, hence the escaped quotes. For
            // example, Start(1357, true) stores {"code":1357,"active":true} under TeacherMode.
            File.WriteAllText(Path.Combine(dir, "data", "app.json"), "{\"id\":\"App\",\"entries\":[{\"key\":\"TeacherMode\",\"json\":\"{\\\"code\\\":"
                + teacherCode + ",\\\"active\\\":" + (teacherOn ? "true" : "false") + "}\"}]}");
            HubScene.Build();
            EngineLoop.RunUntilIdle();
            // The console is redirected only once the scene is idle, which leaves start-up output
            // out of the log.
            Console.SetOut(log);
            return GameObject.Find("Context").GetComponent<SceneContext>().Container;
        }

        private static void Click(string name) => Click(GameObject.Find(name));

        private static void Click(GameObject target)
        {
            EngineInput.Click(target);
            EngineLoop.RunUntilIdle();
        }

        /// <summary>
        /// Clicks the key object named key plus each digit, settling the engine after each one.
        /// </summary>
        private static void Type(string code)
        {
            foreach (char digit in code)
                Click("key" + digit);
        }

        /// <summary>
        /// Returns the names of the named object's direct children, in hierarchy order.
        /// </summary>
        private static string[] Children(string name) => GameObject.Find(name).transform.Cast<Transform>().Select(t => t.name).ToArray();

        private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

        private static ScreenType Current => GameObject.Find("Hub").GetComponent<NavigationManager>().CurrentScreen;

        [Fact]
        public void SessionCodeOpensItsSession()
        {
            StatusManager status = Start().Resolve<StatusManager>();
            Click("magnifier");
            // Four digits complete a session code: 4217 opens session 1.2.1, and the status
            // records chapter 0, theme 1 and session 0.
            Type("4217");
            Assert.Equal(ScreenType.SessionBasic, Current);
            Assert.Equal("1.2.1 Adding", Text("title"));
            Assert.Null(GameObject.Find("locked"));
            Assert.Null(GameObject.Find("Digipad"));
            Assert.Equal(new[] { 0, 1, 0 }, new[] { status.LastOpenedChapterID, status.LastOpenedThemeInChapterID, status.LastOpenedSessionInThemeID });
            Assert.Equal(0.5f, status.MainScroll); // the map starts scrolled half way
            Assert.Contains("Verify Banana Code {right_code: True, teacher_code: False}", log.ToString());
        }

        [Fact]
        public void TeacherCodeTurnsTeacherModeOn()
        {
            TeacherMode teacher = Start(1357).Resolve<TeacherMode>();
            Assert.Null(GameObject.Find("quizzes"));
            Click("magnifier");
            Click("teacher");
            // Five digits are typed but only four stars show, so the field keeps four digits;
            // teacher mode still waits for validate.
            Type("13579");
            Assert.Equal(new[] { "*", "*", "*", "*" }, GameObject.Find("Code").GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.False(teacher.Active);
            Click("validate");
            Assert.True(teacher.Active);
            Assert.Null(GameObject.Find("Digipad"));
            Assert.NotNull(GameObject.Find("quizzes"));
            Assert.Contains("right_code: True, teacher_code: True", log.ToString());
        }

        [Fact]
        public void TeacherQuizListGroupsByDefaultActivity()
        {
            StatusManager status = Start(1357, true).Resolve<StatusManager>();
            Click("quizzes");
            // Quizzes are grouped under their default activity, and each group lists its numbered
            // quizzes.
            Assert.Equal(new[] { "Gym_Numberline_Exercise", "Gym_Quiz_Addition", "Gym_Quiz_Shapes" }, Children("QuizListItems"));
            Assert.Equal(new[] { "Gym_Quiz_Addition_1", "Gym_Quiz_Addition_2", "Gym_Quiz_Addition_3" }, Children("Gym_Quiz_Addition"));
            // The toggle switches the listed default activity off, both on screen and in the
            // status.
            Click("toggle");
            Assert.Equal("off", Text("state"));
            Assert.False(status.GetToggleActivityState("Gym_Numberline_Exercise.Default"));
        }

        [Fact]
        public void SandboxesLaunchAndList()
        {
            DiContainer hub = Start();
            Click("slate");
            Assert.Contains("Launch Gym_Slate_Sandbox.Default from Main", log.ToString());
            Assert.Contains("Scene: load Gym_Slate_Sandbox", log.ToString());
            // The click is not settled yet, so the Probe can be attached first; settling then
            // records one OnDisable on the list.
            EngineInput.Click(GameObject.Find("labs"));
            Probe probe = GameObject.Find("LabListItems").AddComponent<Probe>();
            EngineLoop.RunUntilIdle();
            Assert.Equal(1, probe.disabled);
            Assert.Equal(new[] { "Gym_Numberline_Sandbox", "Gym_SushiArray_Sandbox", "Gym_GeometryBoard_Sandbox" }, Children("LabListItems"));
            Click("Gym_SushiArray_Sandbox");
            Assert.Contains("Scene: load Gym_SushiArray_Sandbox", log.ToString());
            Click("back");
            Click("started");
            Assert.Equal(new[] { "Gym_SushiArray_Sandbox" }, Children("StartedListItems"));
            Assert.Equal(new[] { "Gym_SushiArray_Sandbox", "Gym_SushiArray_Sandbox - 1.2.1 Adding", "*", "Gym_SushiArray_Sandbox - 2.1.1 Shapes", "*" },
                GameObject.Find("StartedListItems").GetComponentsInChildren<Text>().Select(t => t.text));
            ScrollRect list = GameObject.Find("StartedList").GetComponent<ScrollRect>();
            // Launching from the started list stores that list's scroll position in the status.
            Click(GameObject.Find("Gym_SushiArray_Sandbox").transform.GetChild(0).gameObject);
            Assert.Equal(list.verticalNormalizedPosition, hub.Resolve<StatusManager>().StartedSandboxListScroll);
            Assert.Contains("Launch Gym_SushiArray_Sandbox.Default from StartedSandboxList", log.ToString());
        }

        [Fact]
        public void MapDrawsItsPathAndMovesItsLayers()
        {
            Start();
            ParticleSystem dots = GameObject.Find("Path").GetComponent<ParticleSystem>();
            var particles = new ParticleSystem.Particle[dots.particleCount];
            dots.GetParticles(particles);
            Assert.True(particles.Length > 4);
            // The dots start at (0, -800) and end at (100, 800). Moving step3 to y 1600 and
            // refreshing lengthens the path, so more dots are drawn.
            Assert.Equal(new Vector3(0, -800), particles[0].position);
            Assert.Equal(new Vector3(100, 800), particles[particles.Length - 1].position);
            GameObject.Find("step3").transform.localPosition = new Vector3(100, 1600);
            GameObject.Find("Map").GetComponent<MapSceneryLinker>().Refresh();
            Assert.True(dots.particleCount > particles.Length);
            ScrollRect map = GameObject.Find("Map").GetComponent<ScrollRect>();
            float before = map.verticalNormalizedPosition;
            EngineInput.Drag(GameObject.Find("Map"), new Vector2(400, 0));
            EngineLoop.RunUntilIdle();
            Assert.NotEqual(before, map.verticalNormalizedPosition);
            // The layers follow the scroll: Far moves by 500 times the normalized position and
            // Near by -1000 times, checked to 3 decimal places.
            Assert.Equal(map.verticalNormalizedPosition * 500, ((RectTransform)GameObject.Find("Far").transform).anchoredPosition.y, 3);
            Assert.Equal(map.verticalNormalizedPosition * -1000, ((RectTransform)GameObject.Find("Near").transform).anchoredPosition.y, 3);
        }

        [Fact]
        public void StickerZoneButtonShowsItsCountAndOpensTheStickerZone()
        {
            Start();
            StickerZoneButton button = GameObject.Find("stickers").GetComponent<StickerZoneButton>();
            // The button starts with three packs, so noPacks is hidden; SetPackCount(0) shows
            // noPacks and removes packs.
            Assert.Equal("3", Text("count"));
            Assert.Null(GameObject.Find("noPacks"));
            Click("stickers");
            Assert.Contains("Scene: load ScStickerZone", log.ToString());
            button.SetPackCount(0);
            Assert.NotNull(GameObject.Find("noPacks"));
            Assert.Null(GameObject.Find("packs"));
        }

        [Fact]
        public void SessionCodeWaitsForItsLengthAndDeleteDropsTheLastDigit()
        {
            Start();
            Click("magnifier");
            Type("421");
            // Three digits do not submit anything, and the screen stays Main.
            Assert.Equal(ScreenType.Main, Current);
            // Delete removes the last digit, so 4, 2 followed by 1, 7 completes 4217.
            Click("delete");
            Assert.Equal(new[] { "4", "2" }, GameObject.Find("Code").GetComponentsInChildren<Text>().Select(t => t.text));
            Type("17");
            Assert.Equal("1.2.1 Adding", Text("title"));
        }

        [Fact]
        public void WrongCodesRaiseTheErrorAndChangeNothing()
        {
            TeacherMode teacher = Start(1357).Resolve<TeacherMode>();
            DigicodeManager digicode = GameObject.Find("Hub").GetComponent<DigicodeManager>();
            int errors = 0;
            digicode.CallbackOnError += () => errors++;
            Click("magnifier");
            Type("9999");
            Assert.Equal(ScreenType.Main, Current);
            Assert.Contains("right_code: False, teacher_code: False", log.ToString());
            // Clear empties the field between the two wrong codes. Each wrong code raises the
            // error once, two in all, and the digipad stays open.
            digicode.Clear();
            Click("teacher");
            Type("1111");
            Click("validate");
            Assert.Equal(2, errors);
            Assert.False(teacher.Active);
            Assert.NotNull(GameObject.Find("Digipad"));
        }

        [Fact]
        public void TeacherModeOffHidesTheQuizzesAndReskinsTheKeys()
        {
            TeacherMode teacher = Start(1357, true).Resolve<TeacherMode>();
            Click("magnifier");
            Assert.NotNull(GameObject.Find("quizzes"));
            // In teacher mode the key d1 is green; after Deactivate and a settle, the quizzes are
            // gone and d1 is white.
            Assert.Equal(Color.green, GameObject.Find("d1").GetComponent<Image>().color);
            teacher.Deactivate();
            EngineLoop.RunUntilIdle();
            Assert.Null(GameObject.Find("quizzes"));
            Assert.Equal(Color.white, GameObject.Find("d1").GetComponent<Image>().color);
        }

        /// <summary>
        /// Counts OnDisable calls on the object it is added to.
        /// </summary>
        private class Probe : MonoBehaviour
        {
            public int disabled;

            private void OnDisable() => disabled++;
        }
    }
}
