using UnityEngine;

namespace TalreLin.School.Core.Menus.SuccessfulFeedback
{
    /// <summary>
    /// The burst shown when a step is won.
    /// </summary>
    public class FeedbackPlayer : MonoBehaviour
    {
        [SerializeField] private ParticleSystem particles;

        public void Play()
        {
            particles.Emit(20);
        }
    }
}
