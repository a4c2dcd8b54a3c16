/*
 * A synchronization trigger that declares no members of its own.
 */
using Ralvania.Synchronization;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileSyncStorageOnStateChanged : ISynchronizationTrigger
    {
    }
}
