/*
 * Zenject installer given DataStorageManager.Settings: it binds that instance for injection and
 * binds DataStorageManager as one shared instance.
 */
using Zenject;

namespace TalreLin.School.Storage
{
    public class DataStorageManagerInstaller : Installer<DataStorageManager.Settings, DataStorageManagerInstaller>
    {
        private readonly DataStorageManager.Settings settings;

        public DataStorageManagerInstaller(DataStorageManager.Settings settings)
        {
            this.settings = settings;
        }

        public override void InstallBindings()
        {
            Container.BindInstance(settings);
            Container.Bind<DataStorageManager>().AsSingle();
        }
    }
}
