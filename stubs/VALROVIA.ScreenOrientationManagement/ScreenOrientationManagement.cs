// Stands in for the maker's screen orientation library: settings and an installer that binds nothing here.
using System;
using Zenject;

namespace VALROVIA.ScreenOrientationManagement
{
    [Serializable]
    public class ScreenOrientationSettings
    {
    }

    public class ScreenOrientationManagerInstaller : Installer<ScreenOrientationManagerInstaller>
    {
        public override void InstallBindings()
        {
        }
    }
}
