// Stands in for UI Extensions' page snapper (UnityEngine.UI.Extensions.HorizontalScrollSnap): its children are the pages.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public GameObject PrevButton;
        public GameObject NextButton;
        public int CurrentPage { get; private set; }

        void Start()
        {
            PrevButton.GetComponent<Button>().onClick.AddListener(() => GoToScreen(CurrentPage - 1));
            NextButton.GetComponent<Button>().onClick.AddListener(() => GoToScreen(CurrentPage + 1));
        }

        public void AddChild(GameObject page)
        {
            page.transform.SetParent(transform, false);
        }

        public void GoToScreen(int page)
        {
            // Unlike UI Extensions, nothing scrolls here: CurrentPage just jumps, clamped to the
            // pages.
            CurrentPage = Mathf.Clamp(page, 0, transform.childCount - 1);
        }
    }
}
