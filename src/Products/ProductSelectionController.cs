/*
 * An empty controller class with no fields or methods.
 */
namespace TalreLin.School.Products
{
    public class ProductSelectionController
    {
    }
}
