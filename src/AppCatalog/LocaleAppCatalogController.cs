namespace TalreLin.School.AppCatalog
{
    public class LocaleAppCatalogController
    {
    }
}
