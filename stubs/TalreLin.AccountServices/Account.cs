// Stands in for the account services' school objects: the namespace the app imports.
namespace TalreLin.AccountServices.Account.SchoolObjects
{
    public class Classroom
    {
    }
}
