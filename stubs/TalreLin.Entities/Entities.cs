// Stands in for the maker's entity library (binding targets only).
namespace TalreLin.Entities
{
    public class EntityManager
    {
    }

    public class EntitySystemManager
    {
    }
}
