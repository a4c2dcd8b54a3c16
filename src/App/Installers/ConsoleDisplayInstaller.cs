/*
 * Switches on the in-game console, with shake-to-open, when the injected environment settings say
 * the build is a dev build. Otherwise the console keeps its inspector values.
 */
using Consolation;

using UnityEngine;

using Zenject;

namespace TalreLin.School.App.Installers
{

    public class ConsoleDisplayInstaller : MonoInstaller<ConsoleDisplayInstaller>
    {

        [Inject] private EnvironmentSettings environmentSettings;

        [SerializeField] private ConsoleDisplay console;

        public override void InstallBindings()
        {
            // Enables the console if we are in dev
            if (environmentSettings.isDev)
            {
                console.active = true;
                console.shakeToOpen = true;
            }
        }

    }

}
