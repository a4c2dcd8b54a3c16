/*
 * Starts the whole app project and checks several things: the logging channels, the frame rate,
 * full-screen toggling, the app data store across restarts, its handling of bad JSON, the dev
 * console, and how Zenject chooses among the IFullDataStorage bindings. Start resets the engine
 * and, unless told to keep it, points persistent data at a new folder. It can also seed
 * data/app.json and set IS_DEV, and it returns what start-up printed. The folder is held in the
 * static dir, so a later Start(keep: true) reopens the same data, and the order of Start calls
 * within a test matters.
 */
using System;
using System.IO;
using System.Linq;
using Consolation;
using Example;
using TalreLin.School.App.Installers;
using TalreLin.School.Storage;
using UnityEngine;
using VALROVIA.Persistence;
using Xunit;
using Zenject;

namespace School.Tests.App
{
    public class AppTests
    {
        /// <summary>
        /// Takes its storage through the constructor, so the tests can compare constructor
        /// injection with the field injection in Other.
        /// </summary>
        private class Probe : DataStorageInitializer
        {
            public readonly IFullDataStorage Storage;

            public Probe(IFullDataStorage storage) : base(storage)
            {
                Storage = storage;
            }
        }

        /// <summary>
        /// Has one unnamed storage field and two id-qualified ones, used to see which binding each
        /// id resolves to.
        /// </summary>
        private class Other
        {
            [Inject] public IFullDataStorage Storage;
            [Inject(Id = "App")] public IFullDataStorage App;
            [Inject(Id = "Profile")] public IFullDataStorage Profile;
        }

        /// <summary>
        /// Shared by Start and AppJson; holds the folder from the latest start that did not keep
        /// its data.
        /// </summary>
        private static string dir;

        // Starts the app in a fresh engine; a new persistent folder unless keep; returns what it printed.
        private static string Start(bool keep = false, string dev = null, string appJson = null)
        {
            EngineLoop.Reset();
            if (!keep)
            {
                // A restart with keep skips this step and reads what the previous start saved in
                // the same folder.
                dir = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            }
            if (appJson != null)
            {
                // The text is written before the project starts, so the store loads it during
                // start-up.
                Directory.CreateDirectory(Path.Combine(dir, "data"));
                File.WriteAllText(AppJson, appJson);
            }
            Environment.SetEnvironmentVariable("IS_DEV", dev);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Console output and IS_DEV are restored in finally, so a failed start does not leave
            // later tests writing into this StringWriter or running in dev mode.
            try
            {
                AppScene.StartProject();
                // One frame is stepped while output is still redirected, so anything printed in
                // that frame is captured too.
                EngineLoop.Frame();
            }
            finally
            {
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("IS_DEV", null);
            }
            return output.ToString();
        }

        private static string AppJson => Path.Combine(dir, "data", "app.json");

        private static DiContainer Project => ProjectContext.Instance.Container;

        [Fact]
        public void AppStartsAndLogsLaunchTime()
        {
            // Both channels are switched on before start; the asserts below expect start-up to
            // turn them off again.
            AA.Utils.Logger.ActiveChannel("Solver", true);
            AA.Utils.Logger.ActiveChannel("Simplification", true);
            string output = Start();

            // Only the start of the launch time is matched, since the exact duration varies from
            // run to run.
            Assert.Contains("[Analytics] Calculate Launch Time {time: 00:00:0", output);
            Assert.False(AA.Utils.Logger.Channels["Solver"]);
            Assert.False(AA.Utils.Logger.Channels["Simplification"]);
            Assert.Equal(30, Application.targetFrameRate);
        }

        [Fact]
        public void SpaceTogglesFullScreen()
        {
            Start();
            bool before = Screen.fullScreen;

            // Each Space press flips full screen, so two presses bring it back to where it
            // started.
            EngineInput.Key(KeyCode.Space);
            Assert.Equal(!before, Screen.fullScreen);
            EngineInput.Key(KeyCode.Space);
            Assert.Equal(before, Screen.fullScreen);
        }

        [Fact]
        public void AppStoreSurvivesRestart()
        {
            string first = Start();
            Assert.Contains("app.json: empty", first);
            // The value is written through the App-id store in the first run; the kept restart
            // then reads the same file.
            Project.Instantiate<Other>().App.Set("Kept", new AppModel { launchCount = 7 });

            string second = Start(keep: true);
            IFullDataStorage store = Project.Resolve<IFullDataStorage>();
            Assert.Contains("Kept", second);
            Assert.Equal(7, store.GetOrCreateSafe<AppModel>("Kept").launchCount);
            // Two starts on the same folder leave the app model's launch count at 2.
            Assert.Equal(2, store.GetOrCreateSafe<AppModel>(DataStorageInitializer.AppModelKey).launchCount);
        }

        [Fact]
        public void StoreGivesNewValueWhenMissingOrUnreadable()
        {
            // Bad holds valid JSON that is not an object, and Broken holds text that is not JSON
            // at all.
            Start(appJson: "{\"id\":\"App\",\"entries\":[{\"key\":\"Bad\",\"json\":\"42\"},{\"key\":\"Broken\",\"json\":\"{oops\"}]}");
            IDataStorage store = Project.Resolve<IDataStorage>();

            // An unreadable entry and a missing key both give a new model with launchCount 0
            // rather than an exception.
            Assert.Equal(0, store.GetOrCreateSafe<AppModel>("Bad").launchCount);
            Assert.Equal(0, store.GetOrCreateSafe<AppModel>("Missing").launchCount);
            // After start the unreadable entry is no longer in the file.
            Assert.DoesNotContain("Broken", File.ReadAllText(AppJson));

            // On the kept folder, a file that is not JSON at all is also tolerated, and the launch
            // count starts again at 1.
            Start(keep: true, appJson: "not json");
            Assert.Equal(1, Project.Resolve<IDataStorage>().GetOrCreateSafe<AppModel>(DataStorageInitializer.AppModelKey).launchCount);
        }

        [Fact]
        public void DevTurnsConsoleOn()
        {
            Start(dev: "1");
            ConsoleDisplay console = ProjectContext.Instance.GetComponent<ConsoleDisplay>();
            Assert.True(console.active && console.shakeToOpen);

            Start(dev: null);
            console = ProjectContext.Instance.GetComponent<ConsoleDisplay>();
            Assert.False(console.active || console.shakeToOpen);
        }

        [Fact]
        public void StoreResolvesByConditionIdAndParent()
        {
            Start();
            Other other = Project.Instantiate<Other>();
            IFullDataStorage app = other.App;
            // The unnamed field and the App id resolve to the same store, Profile resolves to a
            // different one, and constructor injection in Probe gets the App store too.
            Assert.Same(app, other.Storage);
            Assert.NotSame(app, other.Profile);
            Assert.Same(app, Project.Instantiate<Probe>().Storage);

            // A child container falls back to its parent for bindings it lacks. Here only Profile
            // is bound by id, so the unnamed and App lookups still reach the parent's store.
            DiContainer child = new DiContainer(Project);
            FileBaseStorageWithId profile = new FileBaseStorageWithId(null, "Profile");
            child.Bind<IFullDataStorage>().WithId("Profile").FromInstance(profile);
            other = child.Instantiate<Other>();
            Assert.Same(profile, other.Profile);
            Assert.Same(app, other.App);
            Assert.Same(app, other.Storage);
            Assert.Same(app, child.Instantiate<Probe>().Storage);

            // Once the child has its own unnamed binding, the unnamed constructor lookup uses it
            // instead of the parent's.
            child.Bind<IFullDataStorage>().FromInstance(profile);
            Assert.Same(profile, child.Instantiate<Probe>().Storage);
        }

        [Fact]
        public void DumpLogsPiecesOfAtMost512()
        {
            // Splitting 1100 characters into pieces of at most 512 gives 512, 512 and 76, and
            // joined back they must equal the original text.
            string text = new string('x', 1100);
            string output = Start(appJson: text);

            string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            // The pieces start on the line after the one ending in "app.json:".
            int at = Array.FindIndex(lines, l => l.EndsWith("app.json:"));
            Assert.Equal(new[] { 512, 512, 76 }, lines.Skip(at + 1).Take(3).Select(l => l.Length));
            Assert.Equal(text, string.Concat(lines.Skip(at + 1).Take(3)));
        }
    }
}
