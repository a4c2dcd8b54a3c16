// Stands in for an in-game log console: it only prints its state when it starts.
using UnityEngine;

namespace Consolation
{
    public class ConsoleDisplay : MonoBehaviour
    {
        public bool active;
        public bool shakeToOpen;

        void Start()
        {
            Debug.Log("[Console] active: " + active + ", shake to open: " + shakeToOpen);
        }
    }
}
