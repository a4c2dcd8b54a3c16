/*
 * A session interface declaring no members.
 */
namespace TalreLin.School.Profiles.Sessions
{
    public interface IProductProfileSession
    {
    }
}
