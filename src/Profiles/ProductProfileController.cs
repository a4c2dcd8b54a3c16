/*
 * An empty controller class with nothing declared inside it.
 */
namespace TalreLin.School.Profiles
{
    public class ProductProfileController
    {
    }
}
