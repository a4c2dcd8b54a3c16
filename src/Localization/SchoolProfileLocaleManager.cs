/*
 * An empty class: no fields, constructors or methods are declared.
 */
namespace TalreLin.School.Localization
{
    public class SchoolProfileLocaleManager
    {
    }
}
