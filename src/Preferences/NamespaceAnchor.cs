// Declared so that the namespace AppInstaller imports exists; nothing uses it yet.
namespace TalreLin.School.Preferences
{
    internal static class NamespaceAnchor
    {
    }
}
