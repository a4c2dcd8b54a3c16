// Declared so that the namespace AppInstaller imports exists; nothing uses it yet.
namespace TalreLin.School.Storage.Sets
{
    internal static class NamespaceAnchor
    {
    }
}
