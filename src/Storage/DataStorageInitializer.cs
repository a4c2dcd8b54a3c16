using VALROVIA.Persistence;

using Zenject;

namespace TalreLin.School.Storage
{
    /// <summary>
    /// Made when the container starts: reads the app model from the store (a new one when there is
    /// none) and writes it back with one more launch counted.
    /// </summary>
    public class DataStorageInitializer : IInitializable
    {
        public const string AppModelKey = "AppModel";

        private readonly IFullDataStorage storage;

        public DataStorageInitializer(IFullDataStorage storage)
        {
            this.storage = storage;
        }

        public void Initialize()
        {
            AppModel model = storage.GetOrCreateSafe<AppModel>(AppModelKey);
            model.launchCount++;
            storage.Set(AppModelKey, model);
        }
    }
}
