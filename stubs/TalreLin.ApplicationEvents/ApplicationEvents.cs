// Stands in for the maker's application events library (binding targets only).
namespace TalreLin.ApplicationEvents
{
    public class ApplicationEventManager
    {
    }

    public class ApplicationQuitController
    {
    }
}
