/*
 * Drives one tutorial step. On enable it repaints part of a sample grid, plays a chained sequence
 * of fills and pop-in scales, and ends with a looping arrow, while three clickable boxes report
 * back through a callback. When all three boxes are selected, checked half a second after the
 * latest report, it advances the HowTo. Disabling resets every animated element and box so the
 * step replays from scratch next time.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Step8 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;
    [SerializeField] private Image[] circleImages;
    [SerializeField] private Image[] lineImages;
    [SerializeField] private Transform[] circleNumberImages;
    [SerializeField] private Image checkImage;
    [SerializeField] private Transform blankImage;
    //------------[tiles]------------
    [SerializeField] private Image arrowImage;
    [SerializeField] private Transform boxes;
    [SerializeField] private Transform tiles;
    [SerializeField] private Transform horizontalNumberTags;
    [SerializeField] private Transform verticalNumberTags;

    private void Start()
    {
        for(int i = 2; i < 5; i++)
        {
            // Children 2 to 4 of boxes are the answer cells. Each one calls CheckAnswer through
            // this delegate, and each is assumed to carry a PixelBox.
            boxes.GetChild(i).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
        }
    }

    private void OnEnable()
    {
        // Every enable repaints tiles 17–19 plain white and tag 3 in its default colour, while
        // tiles 6–7 get the pink fill and tag 1 on both axes gets dark text.
        tiles.GetChild(17).GetComponent<Image>().color = Color.white;
        tiles.GetChild(18).GetComponent<Image>().color = Color.white;
        tiles.GetChild(19).GetComponent<Image>().color = Color.white;
        horizontalNumberTags.GetChild(3).GetChild(1).GetComponent<Text>().text = "1 3";

        tiles.GetChild(6).GetComponent<Image>().color = new Color32(222, 141, 194, 255);
        tiles.GetChild(7).GetComponent<Image>().color = new Color32(222, 141, 194, 255);
        horizontalNumberTags.GetChild(1).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>3</color>";
        verticalNumberTags.GetChild(1).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>2</color>";
        
        // Each link starts only in the previous tween's OnComplete, so the steps run strictly in
        // order, and killing the current tween in OnDisable halts the rest.
        circleImages[0].DOFillAmount(1f, 1f).OnComplete(() =>
        {
            lineImages[0].DOFillAmount(1f, 0.5f).OnComplete(() =>
            {
                Singleton<SoundManager>.Instance.PlaySFX("HowToPopup");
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
                                        arrowImage.gameObject.SetActive(true);
                                        // With infinite Restart loops, every 2 s the arrow jumps
                                        // back to the fill and x position it had when the tween
                                        // was created, which are the values OnDisable restores.
                                        arrowImage.DOFillAmount(0.644f, 2f).SetLoops(-1);
                                        arrowImage.rectTransform.DOAnchorPosX(262.1f, 2f).SetLoops(-1);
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
        arrowImage.gameObject.SetActive(false);
        // Each DOKill comes before the reset so that a still-running tween or its OnComplete
        // cannot overwrite the value or continue the chain later.
        arrowImage.DOKill();
        arrowImage.fillAmount = 0.087f;
        arrowImage.rectTransform.DOKill();
        arrowImage.rectTransform.anchoredPosition = new Vector2(63.3f, 17.6f);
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

        for (int i = 2; i < 5; i++)
        {
            boxes.GetChild(i).GetComponent<PixelBox>().isSelect = false;
            boxes.GetChild(i).GetComponent<Image>().DOKill();
            boxes.GetChild(i).GetComponent<Image>().color = Color.white;
        }
    }

    private void CheckAnswer()
    {
        // Restarting drops any pending check, so quick successive clicks evaluate the boxes once,
        // 0.5 s after the last one.
        StopAllCoroutines();
        StartCoroutine(CheckAnswerCoroutine());
    }

    private IEnumerator CheckAnswerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        // All three must be selected: with boxes 2 and 3 selected but 4 not, isClear ends false
        // and the step stays where it is.
        bool isClear = true;
        for (int i = 2; i < 5; i++)
        {
            if (!boxes.GetChild(i).GetComponent<PixelBox>().isSelect)
            {
                isClear = false;
            }
        }

        if (isClear) 
        {
            howTo.Next();
        }
    }
}
