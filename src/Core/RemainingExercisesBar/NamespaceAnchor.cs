// Declared so that the namespace AppInstaller imports exists; nothing uses it yet.
namespace TalreLin.School.Core.RemainingExercisesBar
{
    internal static class NamespaceAnchor
    {
    }
}
