/*
 * Contract for loading a Unity object of type T by a path string.
 */
namespace TalreLin.School.Products
{
    public interface IProductResourceLoader
    {
        T Load<T>(string path) where T : UnityEngine.Object;
    }
}
