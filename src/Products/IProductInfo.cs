/*
 * A member-less interface; ProductProfileSession takes it as its product argument.
 */
namespace TalreLin.School.Products
{
    public interface IProductInfo
    {
    }
}
