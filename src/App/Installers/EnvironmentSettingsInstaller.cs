using UnityEngine;

using Zenject;

namespace TalreLin.School.App.Installers
{
    /// <summary>
    /// Runs once the environment settings are bound and logs which environment the app starts in.
    /// </summary>
    public class EnvironmentSettingsInstaller : Installer<EnvironmentSettingsInstaller>
    {
        [Inject] private EnvironmentSettings environmentSettings;

        public override void InstallBindings()
        {
            Debug.Log($"===> Environment: isDev {environmentSettings.isDev}, isPro {environmentSettings.isPro}");
        }
    }
}
