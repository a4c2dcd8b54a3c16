/*
 * Resume trigger for product profile storage; its settings go unchanged to
 * ProfileSyncStorageOnResume.
 */
using TalreLin.AccountServices.Profiles.Synchronization.Triggers;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileSyncStorageOnResume : ProfileSyncStorageOnResume
    {
        public ProductProfileSyncStorageOnResume(Settings settings) : base(settings)
        {
        }
    }
}
