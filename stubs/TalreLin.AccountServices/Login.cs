// Stands in for the account services' user type manager: a binding target only.
namespace TalreLin.AccountServices.Login
{
    public class UserTypeManager
    {
    }
}
