/*
 * A popup that, when enabled, shows Korean text if the info manager's language is Korean and
 * English otherwise, then opens. Escape or the return button fades its Image out over 0.5 s and
 * closes it. The go button first opens the game's store page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 리뷰 팝업창
/// </summary>
public class ReviewPopup : Popup
{
    [SerializeField]
    private Text context;

    private void OnEnable()
    {
        if (Singleton<ImageInfoManager>.Instance.language == SystemLanguage.Korean)
        {
            context.text = "재밌게 즐기셨다면 리뷰를 남겨주세요.";
        }
        else
        {
            context.text = "PLEASE WRITE REVIEW THIS GAME.";
        }
        Open();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnButton();
        }
    }

    public void GoButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
        ReturnButton();
    }

    public void ReturnButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        GetComponent<Image>().DOFade(0.0f, 0.5f);
        GetComponent<Popup>().Close();
    }
}
