/*
 * A profile session manager for product profiles, adding no members.
 */
using Ralvania.Profiles.Session;

namespace TalreLin.School.Profiles.Sessions
{
    public class ProductProfileSessionManager : IProfileSessionManager
    {
    }
}
