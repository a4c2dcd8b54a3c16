// Stands in for the account services' external links and sign-in redirection: bound by the app, called by nothing here.
namespace TalreLin.AccountServices.Main
{
    public class ExternalResources
    {
    }

    public class ExternalApplicationLauncher
    {
    }

    public class OAuthRedirectionController
    {
    }
}
