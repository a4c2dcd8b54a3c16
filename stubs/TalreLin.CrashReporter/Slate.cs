// Stands in for the maker's crash reporter (binding target only).
namespace TalreLin.CrashReporter.Slate
{
    public class UnobservedTaskExceptionHandler
    {
    }
}
