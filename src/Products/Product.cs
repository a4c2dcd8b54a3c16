/*
 * Serializable product record; ProductBundle matches products by their integer id.
 */
using System;

namespace TalreLin.School.Products
{
    [Serializable]
    public class Product
    {
        public int id;
        public string name;
    }
}
