using System;
using System.Collections.Generic;

using Zenject;

namespace TalreLin.School.Core.Achievements.Loaders
{
    /// <summary>Binds the list of loader types it is given, for the achievements to load from.</summary>
    public class AchievementLoaderInstaller : Installer<List<Type>, AchievementLoaderInstaller>
    {
        private readonly List<Type> loaderTypes;

        public AchievementLoaderInstaller(List<Type> loaderTypes)
        {
            this.loaderTypes = loaderTypes;
        }

        public override void InstallBindings()
        {
            Container.BindInstance(loaderTypes);
        }
    }
}
