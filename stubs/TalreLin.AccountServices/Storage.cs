// Stands in for the account services' profile storage remover: bound by the app, called by nothing here.
namespace TalreLin.AccountServices.Storage
{
    public class ProfileStorageRemover
    {
    }
}
