/*
 * Tallies cleared progress from the saved map data into three labels, and wires three buttons that
 * each pick a category and then start one shared transition into normal mode. Start wires the
 * buttons before it fills the labels. The transition closes the main toggle, triggers the
 * character animation and pans the camera. When the pan ends, it either loads the HowTo scene or
 * opens the normal popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Journy : MonoBehaviour
{
    [SerializeField]
    private Toggle mainToggle;
    [SerializeField]
    private GameObject normalUI;
    [SerializeField]
    private GameObject mainUI;
    [SerializeField]
    private Button normal10Button;
    [SerializeField]
    private Button normal15Button;
    [SerializeField]
    private Button normal20Button;
    [SerializeField]
    private Text progress10Text;
    [SerializeField]
    private Text progress15Text;
    [SerializeField]
    private Text progress20Text;
    [SerializeField]
    private Animator _mainCharacterAnimator;

    private void Start()
    {
        SetUIEvents();
        SetProgressText();
    }

    private void SetUIEvents()
    {
        // Each button records its own category string on GameManager and then runs the shared
        // MoveNormal transition.
        normal10Button.onClick.AddListener(Normal10Button);
        normal15Button.onClick.AddListener(Normal15Button);
        normal20Button.onClick.AddListener(Normal20Button);
    }

    /// <summary>
    /// Sorts map entries into groups by key / 1000, so key 1005 feeds progress10, 2003 feeds
    /// progress15 and 3012 feeds progress20. An entry with a non-empty completeDivision counts each
    /// true flag, so [true, false, true] adds 2. An empty one counts 1 only when bClear is set.
    /// </summary>
    private void SetProgressText()
    {
        var accessor = UserDatabase.userData.mapData.GetEnumerator();

        int progress10 = 0;
        int progress15 = 0;
        int progress20 = 0;

        // The loop stops at the first key whose key / 1000 is not 1, 2 or 3, so entries enumerated
        // after that key are not counted.
        while (accessor.MoveNext())
        {
            if (accessor.Current.Key / 1000 == 1)
            {
                if (accessor.Current.Value.completeDivision.Count > 0)
                {
                    for (int i = 0; i < accessor.Current.Value.completeDivision.Count; ++i)
                    {
                        if (accessor.Current.Value.completeDivision[i])
                            ++progress10;
                    }
                }
                else
                {
                    if (accessor.Current.Value.bClear)
                        ++progress10;
                }
            }
            else if (accessor.Current.Key / 1000 == 2)
            {
                if (accessor.Current.Value.completeDivision.Count > 0)
                {
                    for (int i = 0; i < accessor.Current.Value.completeDivision.Count; ++i)
                    {
                        if (accessor.Current.Value.completeDivision[i])
                            ++progress15;
                    }
                }
                else
                {
                    if (accessor.Current.Value.bClear)
                        ++progress15;
                }
            }
            else if (accessor.Current.Key / 1000 == 3)
            {
                if (accessor.Current.Value.completeDivision.Count > 0)
                {
                    for (int i = 0; i < accessor.Current.Value.completeDivision.Count; ++i)
                    {
                        if (accessor.Current.Value.completeDivision[i])
                            ++progress20;
                    }
                }
                else
                {
                    if (accessor.Current.Value.bClear)
                        ++progress20;
                }
            }
            else
                break;
        }

        // Each total is shown against a denominator fixed in this format string, not one taken
        // from the data.
        progress10Text.text = string.Format("{0}/150", progress10);
        progress15Text.text = string.Format("{0}/80", progress15);
        progress20Text.text = string.Format("{0}/30", progress20);
    }

    private void Normal10Button()
    {
        GameManager.Instance.Category = "10";
        MoveNormal();
    }

    private void Normal15Button()
    {
        GameManager.Instance.Category = "15";
        MoveNormal();
    }

    private void Normal20Button()
    {
        GameManager.Instance.Category = "20";
        MoveNormal();
    }

    private void MoveNormal()
    {
        mainToggle.isOn = false;

        _mainCharacterAnimator.SetTrigger("Normal");

        // The pan waits 0.5 s and lasts 2 s, and mainUI is hidden when the pan starts, not when
        // the button is pressed. The x value matches the one Main.SetMain uses when PrevSceneName
        // is "Ingame".
        Camera.main.transform.DOMoveX(-10.76f, 2.0f).SetEase(Ease.InOutQuad).SetDelay(0.5f).OnStart(() =>
        {
            mainUI.gameObject.SetActive(false);
        }).OnComplete(() =>
        {
            // MainUI.Start sets Intro to 1 when it was 0. Main.SetMain checks PrevSceneName for
            // "Ingame" to put the camera at this x and open the normal popup directly.
            if (PlayerPrefs.GetInt("Intro") == 1)
            {
                GameManager.Instance.PrevSceneName = "Ingame";
                GameManager.Instance.DestSceneName = "Main";

                SceneManager.LoadScene("HowTo");
            }
            else
            {
                normalUI.SetActive(true);
                normalUI.GetComponent<Popup>().Open();
            }
        });
    }
}
