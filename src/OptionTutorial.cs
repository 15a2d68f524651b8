/*
 * A tutorial that walks through toggles one at a time. For the current index it shows the toggle's
 * first three children and opens the Popup on the third child; the Popup on every other toggle's
 * third child is turned off. curPage can reach toggles.Length, one past the last toggle, and that
 * final state hides both navigation buttons and opens the cancelTuto popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionTutorial : MonoBehaviour {
    [SerializeField]
    private GameObject options;
    [SerializeField]
    private RectTransform[] toggles;
    [SerializeField]
    private GameObject prevButton;
    [SerializeField]
    private GameObject nextButton;
    [SerializeField]
    private GameObject cancelTuto;

    private int curPage;

    // Start is called before the first frame update
    void Start() {
        prevButton.GetComponent<Button>().onClick.AddListener(PrevButton);
        nextButton.GetComponent<Button>().onClick.AddListener(NextButton);

        options.SetActive(true);
        options.GetComponent<Popup>().Open();

        // The first page is shown 0.5 s after the options popup opens. Invoke looks SetPage up by
        // name, so renaming the method silently breaks this call.
        Invoke("SetPage", 0.5f);
    }

    private void SetPage() {
        for (int i = 0; i < toggles.Length; i++) {
            toggles[i].GetChild(0).gameObject.SetActive(curPage == i);
            toggles[i].GetChild(1).gameObject.SetActive(curPage == i);
            toggles[i].GetChild(2).gameObject.SetActive(curPage == i);

            if (i == curPage) {
                toggles[i].GetChild(2).GetComponent<Popup>().Open();
            } else {
                toggles[i].GetChild(2).GetComponent<Popup>().Off();
            }
        }

        // Page 0 hides only the previous button, and middle pages show both buttons.
        if (curPage == 0) {
            prevButton.SetActive(false);
            nextButton.SetActive(true);
        } else if (curPage > 0 && curPage < toggles.Length) {
            prevButton.SetActive(true);
            nextButton.SetActive(true);
        } else if (curPage >= toggles.Length) {
            prevButton.SetActive(false);
            nextButton.SetActive(false);
            cancelTuto.SetActive(true);
            cancelTuto.GetComponent<Popup>().Open();
        }
    }

    private void PrevButton() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        if (curPage > 0) {
            curPage--;
            SetPage();
        }
    }

    private void NextButton() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        // The bound is toggles.Length rather than Length - 1, which lets Next reach the final
        // cancelTuto state.
        if (curPage < toggles.Length) {
            curPage++;
            SetPage();
        }
    }

    public void CloseButton() {
        this.gameObject.SetActive(false);
    }
}
