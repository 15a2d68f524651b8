/*
 * Shows three grid tiles as filled and tag 3 in dark text, then plays a chained circle, line,
 * check and pop-in sequence. It finishes by showing a next button that pulses without end.
 * Disabling hides the button and resets every animated element, but leaves the tile colours as
 * they are.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Step9 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;
    [SerializeField] private Image[] circleImages;
    [SerializeField] private Image[] lineImages;
    [SerializeField] private Transform[] circleNumberImages;
    [SerializeField] private Image checkImage;
    [SerializeField] private Transform blankImage;
    //------------[tiles]------------
    [SerializeField] private Transform tiles;
    [SerializeField] private Transform horizontalNumberTags;
    [SerializeField] private Transform verticalNumberTags;
    [SerializeField] private Transform nextButton;

    private void OnEnable()
    {
        tiles.GetChild(17).GetComponent<Image>().color = new Color32(222, 141, 194, 255);
        tiles.GetChild(18).GetComponent<Image>().color = new Color32(222, 141, 194, 255);
        tiles.GetChild(19).GetComponent<Image>().color = new Color32(222, 151, 194, 255);
        horizontalNumberTags.GetChild(3).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>1 3</color>";
        
        circleImages[0].DOFillAmount(1f, 1f).OnComplete(() =>
        {
            lineImages[0].DOFillAmount(1f, 0.5f).OnComplete(() =>
            {
                Singleton<SoundManager>.Instance.PlaySFX("HowToPopup");
                // OutBack overshoots past 1 before settling, which gives the pop.
                circleNumberImages[0].DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    circleImages[0].fillAmount = 0f;
                    checkImage.DOFillAmount(1f, 0.5f).OnComplete(() =>
                    {
                        blankImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(()=> 
                        {
                            checkImage.fillAmount = 0f;
                            circleImages[1].DOFillAmount(1f, 1f).OnComplete(() =>
                            {
                                lineImages[1].DOFillAmount(1f, 0.5f).OnComplete(() =>
                                {
                                    Singleton<SoundManager>.Instance.PlaySFX("HowToPopup");
                                    circleNumberImages[1].DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                                    {
                                        nextButton.gameObject.SetActive(true);
                                        // Yoyo with -1 loops swings the scale 1 → 1.1 → 1 every
                                        // second until killed.
                                        nextButton.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    private void OnDisable()
    {
        nextButton.gameObject.SetActive(false);
        // The tween is killed before the scale reset, or the endless yoyo would keep overwriting
        // it. Restoring scale one rather than zero makes the next pulse again run 1 → 1.1.
        nextButton.DOKill();
        nextButton.localScale = Vector3.one;
        circleNumberImages[0].DOKill();
        circleNumberImages[0].localScale = Vector3.zero;
        circleNumberImages[1].DOKill();
        circleNumberImages[1].localScale = Vector3.zero;
        lineImages[0].DOKill();
        lineImages[0].fillAmount = 0f;
        lineImages[1].DOKill();
        lineImages[1].fillAmount = 0f;
        circleImages[0].DOKill();
        circleImages[0].fillAmount = 0f;
        circleImages[1].DOKill();
        circleImages[1].fillAmount = 0f;
        blankImage.DOKill();
        blankImage.localScale = Vector3.zero;
        checkImage.DOKill();
        checkImage.fillAmount = 0f;
    }
}
