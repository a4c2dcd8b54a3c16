/*
 * A ScriptableObject product list; TryGetProduct gives the first product with the id, or null and
 * false when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Products
{
    public class ProductBundle : ScriptableObject
    {
        [SerializeField]
        private List<Product> products;

        public bool TryGetProduct(int id, out Product product)
        {
            product = products.Find(p => p.id == id);
            return product != null;
        }
    }
}
