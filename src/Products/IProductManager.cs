/*
 * Contract for replacing the held product list; ProductManager implements it by assignment.
 */
using System.Collections.Generic;

namespace TalreLin.School.Products
{
    public interface IProductManager
    {
        void SetProducts(List<Product> products);
    }
}
