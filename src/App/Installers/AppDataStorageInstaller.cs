/*
 * Sets up the app's JSON-file storage and the profile storage in the DI container, and dumps the
 * current app file to the Unity log before any service reads it. One FileBaseStorageWithId over
 * data/app.json is bound without an id, under the "App" id and as IDataStorage. Several consumer
 * types are then tied to the "App" instance by conditional bindings. The injected serializer field
 * must be filled before InstallBindings runs, which happens through Installer.Install on an
 * existing container.
 */
using System.IO;
using TalreLin.AccountServices.Login;
using TalreLin.AccountServices.Storage;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.AccountServices.AppVersion;
using TalreLin.AccountServices.AppVersion.UpdateNotifier;
using TalreLin.School.Products;
using TalreLin.School.Storage;
using Ralvania.Profiles.Storage;
using UnityEngine;
using VALROVIA.Persistence;
using Zenject;
using VALROVIA.LoginAccess;
using TalreLin.Analytics.AmplitudeWeb;
using TalreLin.AccountServices.Installers;

namespace TalreLin.School.App.Installers
{
    public class AppDataStorageInstaller : Installer<AppDataStorageInstaller>
    {
        /// <summary>
        /// Filled by the container that runs this installer, so an ISerializor&lt;string&gt;
        /// binding has to exist before AppDataStorageInstaller.Install is called.
        /// </summary>
        [Inject] private ISerializor<string> serializer;


        public override void InstallBindings()
        {
            var appDataPath = Path.Combine(Application.persistentDataPath, "data", "app.json");

            var appObjectFileStorer = new ObjectFileStorer(serializer, appDataPath, false);

            var appFileStorage = new FileBaseStorageWithId(appObjectFileStorer, "App");
            appObjectFileStorer.GetPath(true);
            // Every load of the app storage runs DataConsistencyUtility.CheckAppModel through this
            // event.
            appFileStorage.OnCheckConsistency += DataConsistencyUtility.CheckAppModel;

            // The raw file is dumped before any consumer loads it, so the log shows its contents
            // even if the consistency check later clears them.
            DebugDumpFile(appDataPath); // too see data not consistent and it ecrased

            // One instance serves three routes: the unnamed IFullDataStorage, the "App" id and
            // IDataStorage. Writes through any of them land in the same app.json.
            Container.Bind<IFullDataStorage>().FromInstance(appFileStorage);
            Container.Bind<IFullDataStorage>().WithId("App").FromInstance(appFileStorage);
            // Profiles go to a separate profile.json with its own file storer, so they never share
            // state with the app storage.
            Container.Bind<IFullDataStorage>().WithId("Profile").FromInstance(new FileBaseStorageWithId(new ObjectFileStorer(serializer, Path.Combine(Application.persistentDataPath, "data", "profile.json"), false), "Profile"));
            Container.Bind<IDataStorage>().FromInstance(appFileStorage);

            // FromResolve("App") returns the id-bound instance above. Each WhenInjectedInto line
            // below gives one listed consumer type that same app storage.
            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<DataStorageInitializer>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<UserTypeManager>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<ProfileManagerStorer>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<TeacherMode>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<AppUpdateNotifierViewController>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<AppVersionManager>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<LoginAccessController>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<LoginAccessControllerMultiplexer>();

            Container.Bind<IFullDataStorage>().FromResolve("App")
                .WhenInjectedInto<AmplitudeWebUnsentEventStorer>();

            // Transient, so every resolve builds a new DataStorageInitializer.
            Container.BindInterfacesAndSelfTo<DataStorageInitializer>().AsTransient();
            Container.Bind<ProductFilesDataStorage>().AsSingle();
        }
        
        /// <summary>
        /// Any read failure is caught and logged, so a broken file never stops the bindings from
        /// being installed.
        /// </summary>
        void DebugDumpFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    Debug.Log("Dumping " + path + ":");
                    string content = File.ReadAllText(path);
                    Log(content);
                }
                else
                {
                    Debug.Log ("Dumping " + path + ": empty");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("Couldn't dump file");
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Splits text into 512-character chunks. For 1,200 characters, cursor 0 logs 512, cursor
        /// 512 logs 512, and cursor 1024 logs the last 176. Null or empty text logs one notice
        /// instead.
        /// </summary>
        void Log (string text)
        {
            if (string.IsNullOrEmpty(text)) {
                Debug.Log ("Empty of null text");
                return;
            }
            // Unity limits console log length to 16,382 characters. It doesn't necessarily display that many characters.
            // You can always access more using Unity's log filter.
            // we use a smaller value than UNity just to be safe
            const int UnityCharacterLimit = 512; 

            // Smaller log outputs won't be split.
            int cursor = 0;
            do 
            {
                // Make sure we don't ask SubString for more length than is available
                int length = UnityCharacterLimit;
                // The last chunk is clipped so Substring never reads past the end of the text.
                if(cursor + length > text.Length)
                {
                    length = text.Length - cursor;
                }

                Debug.Log (text.Substring(cursor, length));
                cursor += UnityCharacterLimit;
            }
            while(cursor < text.Length);
        }
    }
}
