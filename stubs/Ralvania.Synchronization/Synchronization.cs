// Stands in for the synchronization library's contracts.
namespace Ralvania.Synchronization
{
    public interface ISynchronizer<T>
    {
    }

    public interface ISynchronizationTrigger
    {
    }
}
