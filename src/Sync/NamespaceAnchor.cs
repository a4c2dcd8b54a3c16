// Declared so that the namespace AppInstaller imports exists; nothing uses it yet.
namespace TalreLin.School.Sync
{
    internal static class NamespaceAnchor
    {
    }
}
