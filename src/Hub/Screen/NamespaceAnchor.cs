// Declared so that the namespace AppInstaller imports exists; nothing uses it yet.
namespace TalreLin.School.Hub.Screen
{
    internal static class NamespaceAnchor
    {
    }
}
