/*
 * Shows the pieces of the image at GameManager.Instance.ImageKey as a grid of buttons, and each
 * button loads the Ingame scene with its own grid index. All setup runs in OnEnable, so ImageKey
 * must be set before the popup is activated. A cleared piece shows its cut of the source image,
 * and any other piece shows a read or unread tile sprite. The header shows the image's name once
 * the whole image is cleared, and the state image until then. Escape or the close button closes
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NormalBigPopup : Popup
{
    [SerializeField] private Text completeDivisionText = null;
    [SerializeField] private Transform contents = null;
    [SerializeField] private Image stateImage = null;
    [SerializeField] private Text imageNameText = null;
    [SerializeField] private Sprite[] tileSprites = null; // 0 : 안읽음, 1 : 읽음

    private void OnEnable()
    {
        int completedDivision = 0;

        ImageInfo imageInfo = ImageInfoManager.Instance.normalImageInfoContainer[GameManager.Instance.ImageKey];

        // The column count comes from the image's cell count on x, so the button grid matches the
        // layout of the source image.
        contents.GetComponent<GridLayoutGroup>().constraintCount = (int)imageInfo.gridByCellCount.x;

        // The number of completed pieces is counted first so the "done / total" text is ready
        // before the buttons are built.
        for (int i = 0; i < UserDatabase.userData.mapData[GameManager.Instance.ImageKey].completeDivision.Count; i++)
        {
            if (UserDatabase.userData.mapData[GameManager.Instance.ImageKey].completeDivision[i])
            {
                completedDivision++;
            }
        }

        completeDivisionText.text = string.Format("{0} / {1}", completedDivision, UserDatabase.userData.mapData[GameManager.Instance.ImageKey].completeDivision.Count);

        // Only as many child buttons as the image has pieces are shown. For example, with 9 pieces
        // and 16 children, children 9 to 15 are hidden.
        for (int i = 0; i < contents.childCount; ++i)
        {
            if (i < UserDatabase.userData.mapData[GameManager.Instance.ImageKey].completeDivision.Count)
            {
                contents.GetChild(i).gameObject.SetActive(true);

                Button contentButton = contents.GetChild(i).GetComponent<Button>();
                // OnEnable runs on every opening, so old listeners are removed first. Without
                // this, each opening would add another scene-load handler to the same button.
                contentButton.onClick.RemoveAllListeners();
                contentButton.onClick.AddListener(() =>
                {
                    GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
                    // The captured button's sibling index is its piece index, the same value as i
                    // at setup time.
                    GameManager.Instance.GridIndex = contentButton.transform.GetSiblingIndex();
                    SceneManager.LoadScene("Ingame");
                });

                // The cleared check does not depend on i, so every visible piece writes the same
                // header state.
                if (UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
                {
                    stateImage.gameObject.SetActive(false);
                    imageNameText.gameObject.SetActive(true);
                    imageNameText.text = imageInfo.name[ImageInfoManager.Instance.language];
                }
                else
                {
                    stateImage.gameObject.SetActive(true);
                    imageNameText.gameObject.SetActive(false);
                }

                if (UserDatabase.userData.mapData[GameManager.Instance.ImageKey].completeDivision[i])
                {
                    completedDivision++;

                    // The piece is cut from the source texture. The column is i % cols and the row
                    // is i / cols. Texture y counts from the bottom, so row 0 is the top strip.
                    // With 4 columns, size 100 and height 400, i = 5 gives x = 100 and y = 400 - 2
                    // * 100 = 200.
                    Texture2D texture = new Texture2D(imageInfo.size, imageInfo.size);
                    // Point filtering keeps the cut piece's pixels sharp when it is scaled on the
                    // button.
                    texture.filterMode = FilterMode.Point;
                    texture.SetPixels(imageInfo.sprite.texture.GetPixels((i % (int)imageInfo.gridByCellCount.x) * imageInfo.size,
                        imageInfo.height - (i / (int)imageInfo.gridByCellCount.x + 1) * imageInfo.size, imageInfo.size, imageInfo.size));
                    texture.Apply();

                    contentButton.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, imageInfo.size, imageInfo.size), new Vector2(0.5f, 0.5f));
                }
                else
                {
                    // A PlayerPrefs key of the form imageKey_index only has to exist for tile
                    // sprite 1, the read tile, to be used; otherwise tile 0, the unread tile, is
                    // shown.
                    if (PlayerPrefs.HasKey(string.Format("{0}_{1}", GameManager.Instance.ImageKey, contentButton.transform.GetSiblingIndex())))
                    {
                        contentButton.GetComponent<Image>().sprite = tileSprites[1];
                    }
                    else
                    {
                        contentButton.GetComponent<Image>().sprite = tileSprites[0];
                    }
                }
            }
            else
            {
                contents.GetChild(i).gameObject.SetActive(false);
            }
        }

        Open();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseButton();
        }
    }

    public void CloseButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        Close();
    }
}
