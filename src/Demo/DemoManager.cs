using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.Treatments;

namespace TalreLin.School.Demo
{
    /// <summary>
    /// The demo runs for an account whose treatments subscribe it to the demo ("demo_subscribed"
    /// is "on") until they mark it completed ("demo_completed" is "on").
    /// </summary>
    public class DemoManager
    {
        public bool UserHasSubscribedDemo { get; set; }

        public bool UserHasCompletedDemo { get; set; }

        public bool IsDemoMode => UserHasSubscribedDemo && !UserHasCompletedDemo;

        public static async UniTask<bool> HasSubscribedDemoQueryAsync(TreatmentsManager treatmentsManager, CancellationToken token)
        {
            return await treatmentsManager.GetTreatmentAsync("demo_subscribed", token) == "on";
        }

        public static async UniTask<bool> HasCompletedDemoQueryAsync(TreatmentsManager treatmentsManager, CancellationToken token)
        {
            return await treatmentsManager.GetTreatmentAsync("demo_completed", token) == "on";
        }
    }
}
