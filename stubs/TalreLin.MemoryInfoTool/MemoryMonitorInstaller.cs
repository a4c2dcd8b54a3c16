// Stands in for the maker's memory monitor: its installer binds nothing here.
using Zenject;

namespace TalreLin.MemoryInfoTool
{
    public class MemoryMonitorInstaller : Installer<MemoryMonitorInstaller>
    {
        public override void InstallBindings()
        {
        }
    }
}
