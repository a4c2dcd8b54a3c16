// Stands in for the sign-in library: no server, the user is the one the host signs in.
namespace VALROVIA.LoginAccess
{
    public class User
    {
        public string Id;
    }

    public interface ILoginAccessController
    {
        User CurrentUser { get; }
    }

    public class LoginAccessController : ILoginAccessController
    {
        public User CurrentUser { get; private set; }

        public void SignIn(string userId)
        {
            CurrentUser = new User { Id = userId };
        }
    }

    public class LoginAccessControllerMultiplexer
    {
    }
}
