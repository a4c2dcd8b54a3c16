/*
 * Resume trigger for product sync; its settings go unchanged to SynchronizeOnResumeTrigger.
 */
using TalreLin.AccountServices.Profiles.Synchronization.Triggers;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductSynchronizeOnResumeTrigger : SynchronizeOnResumeTrigger
    {
        public ProductSynchronizeOnResumeTrigger(Settings settings) : base(settings)
        {
        }
    }
}
