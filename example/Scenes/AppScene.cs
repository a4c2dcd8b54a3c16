/*
 * Creates the project-wide dependency-injection context once and runs it. The application
 * installer is wired with freshly created, type-named assets and a console display. The other
 * scenes call StartProject first, so they all share this context. The console commands resolve
 * account, product and session services from the context's container and drive their asynchronous
 * calls by running engine frames.
 */
using System;
using System.Linq;
using Consolation;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Installers;
using TalreLin.School.App.Installers;
using TalreLin.School.ClaimProducts;
using TalreLin.School.Core.TagIcons;
using TalreLin.School.Glocalization;
using TalreLin.School.Graphics;
using TalreLin.School.Installers;
using TalreLin.School.Products;
using TalreLin.School.UserSession;
using UnityEngine;
using VALROVIA.LoginAccess;
using Zenject;

namespace Example
{
    // The app scene: the project context alone, as Unity starts it with AppInstaller and its assets.
    // IS_DEV=1 (or true) in the environment starts it as a dev build.
    public static class AppScene
    {
        public static void Build()
        {
            StartProject();
        }

        public static void StartProject()
        {
            // A second call finds the running context and does nothing, so scenes can call this
            // without checking first.
            if (ProjectContext.Instance != null)
            {
                return;
            }
            // An unset variable or any value other than "1" or "true" gives a non-dev build.
            string dev = Environment.GetEnvironmentVariable("IS_DEV");
            GameObject project = new GameObject("ProjectContext");
            ConsoleDisplay console = project.AddComponent<ConsoleDisplay>();
            AccountServicesScriptableInstaller accountServices = Asset<AccountServicesScriptableInstaller>()
                .Set("profileManagerInstaller", Asset<ProductProfileOnlineManagerInstaller>());
            // The product bundle is the one asset loaded from Resources. Every other asset is an
            // empty instance made by Asset.
            AppInstaller app = project.AddComponent<AppInstaller>()
                .Set("environmentSettings", new EnvironmentSettings { isDev = dev == "1" || dev == "true" })
                .Set("accountServicesInstaller", accountServices)
                .Set("consoleDisplay", console)
                .Set("colorBundle", Asset<ColorBundle>())
                .Set("tagIconBundle", Asset<TagIconBundle>())
                .Set("claimProductsInstaller", Asset<ClaimProductsInstaller>())
                .Set("productBundle", Resources.Load<ProductBundle>("ProductBundle"))
                .Set("glocalizationSettings", Asset<GlocalizationSettingsScriptableObject>());
            ConsoleDisplayInstaller consoleInstaller = project.AddComponent<ConsoleDisplayInstaller>().Set("console", console);
            ProjectContext context = project.AddComponent<ProjectContext>();
            // Both installers run, in this order, when the context runs.
            context.Installers = new MonoInstaller[] { app, consoleInstaller };
            context.Run();
        }

        // An asset as the project's files hold it: named after its type.
        private static T Asset<T>() where T : ScriptableObject
        {
            // The instance is new and empty, so its serialized settings keep their default values.
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = typeof(T).Name;
            return asset;
        }

        // login USER, claim and play: the account flow's calls (sign-in, ClaimProducts, the teacher play session's Start).
        public static bool Command(string[] words)
        {
            DiContainer container = ProjectContext.Instance.Container;
            switch (words[0])
            {
                case "login":
                    // The user name is required: "login" alone throws IndexOutOfRangeException,
                    // which the main loop prints.
                    container.Resolve<LoginAccessController>().SignIn(words[1]);
                    Console.WriteLine("signed in: " + words[1]);
                    return true;
                case "claim":
                    Finish(container.Resolve<IClaimProductsController>().ClaimProducts());
                    // The product list is read after Finish has run the claim to its end, so the
                    // names printed follow the claim's outcome.
                    Console.WriteLine("claimed: " + string.Join(", ", container.Resolve<ProductManager>().Products.Select(p => p.name)));
                    return true;
                case "play":
                    Finish(container.Resolve<UserTeacherPlaySessionManager>().Start());
                    return true;
            }
            return false;
        }

        // Runs frames until the call is done, then throws its error if any.
        private static void Finish(UniTask task)
        {
            // Frames run between taking the awaiter and reading its result, so the engine loop
            // advances the task. GetResult then passes any failure on to the caller.
            UniTaskAwaiter<bool> awaiter = task.GetAwaiter();
            EngineLoop.RunUntilIdle();
            awaiter.GetResult();
        }
    }
}
