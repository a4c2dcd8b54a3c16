/*
 * Holds the product list, empty at first; SetProducts keeps the caller's list reference, not a
 * copy.
 */
using System.Collections.Generic;

namespace TalreLin.School.Products
{
    public class ProductManager : IProductManager
    {
        public List<Product> Products { get; private set; } = new List<Product>();

        public void SetProducts(List<Product> products)
        {
            Products = products;
        }
    }
}
