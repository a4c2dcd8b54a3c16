using UnityEngine;

namespace TalreLin.School.Products
{
    /// <summary>Reads the product's data files from Resources.</summary>
    public class ProductResourceLoader : IProductResourceLoader
    {
        public T Load<T>(string path) where T : Object => Resources.Load<T>(path);
    }
}
