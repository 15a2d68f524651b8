/*
 * Drives a tutorial page where the player must select boxes 3 and 4. OnEnable first writes the
 * board state for this page: tiles 23 and 24 become white, the tags get new texts, and tile 12 is
 * painted pink with its vertical tag wrapped in a dark colour tag. It then runs one long callback
 * chain in which the blank marker scales in, two circle, line and number sequences play in turn,
 * and finally the arrow loops. OnDisable kills every tween in that chain and restores the zero
 * scales and fills it starts from. CheckAnswer advances howTo once both target boxes are selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Step11 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;

    [SerializeField] private Transform blankImage;
    [SerializeField] private Image[] circleImages;
    [SerializeField] private Image[] lineImages;
    [SerializeField] private Transform[] circleNumberImages;
    [SerializeField] private Image arrowImage;

    [SerializeField] private Transform boxes;
    [SerializeField] private Transform tiles;
    [SerializeField] private Transform horizontalNumberTags;
    [SerializeField] private Transform verticalNumberTags;

    private void Start()
    {
        boxes.GetChild(3).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
        boxes.GetChild(4).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        tiles.GetChild(23).GetComponent<Image>().color = Color.white;
        tiles.GetChild(24).GetComponent<Image>().color = Color.white;
        horizontalNumberTags.GetChild(4).GetChild(1).GetComponent<Text>().text = "1 2";
        verticalNumberTags.GetChild(4).GetChild(1).GetComponent<Text>().text = "2";

        tiles.GetChild(12).GetComponent<Image>().color = new Color32(222,141,194,255);
        // The text uses Unity rich-text colour tags, so the Text component needs rich text enabled
        // for the markup to render instead of showing literally.
        verticalNumberTags.GetChild(2).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>3</color>";

        // Each step starts in the previous step's OnComplete, so the chain takes 0.5 + 1 + 0.5 +
        // 0.5 + 1 + 0.5 + 0.5 = 4.5 seconds before the arrow appears.
        blankImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
            circleImages[0].DOFillAmount(1f, 1f).OnComplete(() => {
                lineImages[0].DOFillAmount(1f, 0.5f).OnComplete(() => {
                    Singleton<SoundManager>.Instance.PlaySFX("HowToPopup");
                    circleNumberImages[0].DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                        // Clearing the first circle before the second one fills leaves only one
                        // circle highlighted at a time.
                        circleImages[0].fillAmount = 0f;
                        circleImages[1].DOFillAmount(1f, 1f).OnComplete(() => {
                            lineImages[1].DOFillAmount(1f, 0.5f).OnComplete(() => {
                                Singleton<SoundManager>.Instance.PlaySFX("HowToPopup");
                                circleNumberImages[1].DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                                    arrowImage.gameObject.SetActive(true);
                                    arrowImage.DOFillAmount(0.54f, 2f).SetLoops(-1, LoopType.Restart);
                                    arrowImage.rectTransform.DOAnchorPosX(261.5f, 2f, false).SetLoops(-1, LoopType.Restart);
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
        // Killing each tween in the chain removes its pending OnComplete callbacks, so a page
        // disabled mid-sequence cannot continue the chain afterwards.
        arrowImage.gameObject.SetActive(false);
        arrowImage.DOKill();
        arrowImage.fillAmount = 0.087f;
        arrowImage.rectTransform.DOKill();
        arrowImage.rectTransform.anchoredPosition = new Vector2(140.4f, -60.1f);

        blankImage.DOKill();
        blankImage.localScale = Vector3.zero;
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

        // Only boxes 3 and 4 are reset, which are the only boxes given the callback in Start.
        boxes.GetChild(3).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(3).GetComponent<Image>().DOKill();
        boxes.GetChild(3).GetComponent<Image>().color = Color.white;
        boxes.GetChild(4).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(4).GetComponent<Image>().DOKill();
        boxes.GetChild(4).GetComponent<Image>().color = Color.white;
    }

    private void CheckAnswer()
    {
        StopAllCoroutines();

        StartCoroutine(CheckAnswerCoroutine());
    }

    private IEnumerator CheckAnswerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        bool isClear = true;

        // Indices 3 and 4 both need isSelect; selecting only one of them leaves isClear false and
        // the page stays.
        for (int i = 3; i < 5; i++)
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
