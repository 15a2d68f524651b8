/*
 * Shows a failure board: on start it plays the "Fail" sound, wires two buttons, picks a sprite by
 * the game's category and tweens the text and buttons into view. The buttons then either return to
 * the stored previous scene or load the "Ingame" scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FailBoard : MonoBehaviour {
  [SerializeField] private Sprite[] sizeTextSprites;
  [SerializeField] private Image sizeTextImage;
  [SerializeField] private Image failTextImage;
  [SerializeField] private RectTransform listButton;
  [SerializeField] private RectTransform retryButton;

  private void Start() {
    Singleton<SoundManager>.Instance.PlaySFX("Fail", false);
    listButton.GetComponent<Button>().onClick.AddListener(ListButton);
    retryButton.GetComponent<Button>().onClick.AddListener(RetryButton);

    // Categories "10", "15" and "20" map to sprite indexes 0, 1 and 2; any other category keeps
    // the image's current sprite.
    if (Singleton<GameManager>.Instance.Category.Equals("10")) {
      sizeTextImage.sprite = sizeTextSprites[0];
      sizeTextImage.SetNativeSize();
    } else if (Singleton<GameManager>.Instance.Category.Equals("15")) {
      sizeTextImage.sprite = sizeTextSprites[1];
      sizeTextImage.SetNativeSize();
    } else if (Singleton<GameManager>.Instance.Category.Equals("20")) {
      sizeTextImage.sprite = sizeTextSprites[2];
      sizeTextImage.SetNativeSize();
    }

    failTextImage.DOFade(1f, 0.5f);
    // Both buttons slide to 180 units above the banner height, which is converted to canvas units
    // using this board's own height.
    listButton.DOAnchorPosY(Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(GetComponent<RectTransform>().sizeDelta.y) + 180, 0.5f);
    retryButton.DOAnchorPosY(Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(GetComponent<RectTransform>().sizeDelta.y) + 180, 0.5f);
  }

  private void ListButton() {
    Singleton<SoundManager>.Instance.PlaySFX("Button", false);
    // The target is read before PrevSceneName is overwritten with the current scene; reversing
    // these lines would reload this scene.
    string sceneName = Singleton<GameManager>.Instance.PrevSceneName; 
    Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    SceneManager.LoadScene(sceneName);
  }

  private void RetryButton() {
    Singleton<SoundManager>.Instance.PlaySFX("Button", false);
    SceneManager.LoadScene("Ingame");
  }
}
