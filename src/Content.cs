/*
 * Drives one entry in the normal-mode image list. SetContent fills the entry's children from the
 * ImageInfo at imageKey. A click records the current page, then either loads the Ingame scene
 * directly or opens the NormalBigPopup so a grid piece can be chosen. Both paths pass the choice
 * on through GameManager.Instance fields, which the next scene or the popup reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Content : MonoBehaviour
{
    public int imageKey = 0;
    public NormalUI normalUI = null;
    public Text completeDivisionText = null;
    public bool isOne = true;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(ContentButton);
    }

    /// <summary>
    /// Child order is fixed: child 0 is hidden, child 1 gets the name in the current language,
    /// child 2 gets the image's sprite, and child 3 is hidden only when isOne is false.
    /// </summary>
    public void SetContent()
    {
        GetComponent<Image>().SetNativeSize();

        ImageInfo imageInfo = ImageInfoManager.Instance.normalImageInfoContainer[imageKey];

        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).GetComponent<Text>().text = imageInfo.name[ImageInfoManager.Instance.language];
        transform.GetChild(2).GetComponent<Image>().sprite = imageInfo.sprite;

        if (!isOne)
        {
            transform.GetChild(3).gameObject.SetActive(false); // NumberImage 비활성화
        }
    }

    public void ContentButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        if (isOne)
        {
            // The parent's sibling index is stored under a per-category key as the page to
            // restore. A category other than "10", "15" or "20" stores nothing.
            if (GameManager.Instance.Category.Equals("10"))
            {
                PlayerPrefs.SetInt("Normal10curPage", transform.parent.GetSiblingIndex());
            }
            else if (GameManager.Instance.Category.Equals("15"))
            {
                PlayerPrefs.SetInt("Normal15curPage", transform.parent.GetSiblingIndex());
            }
            else if (GameManager.Instance.Category.Equals("20"))
            {
                PlayerPrefs.SetInt("Normal20curPage", transform.parent.GetSiblingIndex());
            }

            GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
            GameManager.Instance.ImageKey = imageKey;
            // An isOne entry skips piece selection, so it always starts at grid index 0.
            GameManager.Instance.GridIndex = 0;
            SceneManager.LoadScene("Ingame");
        }
        else
        {
            if (GameManager.Instance.Category.Equals("10"))
            {
                PlayerPrefs.SetInt("Normal10curPage", transform.parent.GetSiblingIndex());
            }
            else if (GameManager.Instance.Category.Equals("15"))
            {
                PlayerPrefs.SetInt("Normal15curPage", transform.parent.GetSiblingIndex());
            }
            else if (GameManager.Instance.Category.Equals("20"))
            {
                PlayerPrefs.SetInt("Normal20curPage", transform.parent.GetSiblingIndex());
            }

            // ImageKey must be set before the popup is activated, because NormalBigPopup.OnEnable
            // reads it as soon as the popup becomes active.
            GameManager.Instance.ImageKey = imageKey;
            normalUI.popup.SetActive(true);
            normalUI.popup.GetComponent<NormalBigPopup>().Open();
        }
    }
}
