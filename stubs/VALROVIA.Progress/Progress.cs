// Stands in for the maker's progress library: the namespace the app imports.
namespace VALROVIA.Progress
{
    public class ProgressManager
    {
    }
}
