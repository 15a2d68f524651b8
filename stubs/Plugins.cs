// Stand-ins for two small UI plug-ins the game uses: ToJ's Mask, a renderer detail that clips
// children to a mask (nothing is drawn here, so applying it changes nothing), and the UI
// Extensions HorizontalScrollSnap, of which the game uses the page turning: the starting page,
// the Prev and Next buttons that move it one page within the pages of its content (its first
// child), and the event that reports the new page. Nothing scrolls and swiping is not rebuilt.
using UnityEngine.Events;

namespace ToJ
{
    public class Mask : UnityEngine.Behaviour
    {
        public void ApplyMaskToChildren() { }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public GameObject PrevButton;
        public GameObject NextButton;
        public UnityEvent<int> OnSelectionPageChangedEvent = new UnityEvent<int>();

        int currentPage;

        void Start()
        {
            currentPage = StartingScreen;
            PrevButton.GetComponent<Button>().onClick.AddListener(() => ChangePage(currentPage - 1));
            NextButton.GetComponent<Button>().onClick.AddListener(() => ChangePage(currentPage + 1));
        }

        void ChangePage(int page)
        {
            if (page < 0 || page >= transform.GetChild(0).childCount) return;
            currentPage = page;
            OnSelectionPageChangedEvent.Invoke(currentPage);
        }
    }
}
