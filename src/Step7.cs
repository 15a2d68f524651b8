/*
 * Runs a board step passed once boxes 1 and 2 are both selected, with box 0 selected beforehand.
 * OnEnable whitens tiles 6 and 7, colors tile 1, updates number tags and plays the circle, line,
 * number and arrow chain. In this step the arrow moves along X to 107.5. OnDisable kills the
 * tweens, restores the chain's start values and clears only boxes 1 and 2.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Step7 : MonoBehaviour
{
    [SerializeField]
    private HowTo howTo;
    [SerializeField]
    private Image circleImage;
    [SerializeField]
    private Image lineImage;
    [SerializeField]
    private Transform circleNumberImage;
    [SerializeField]
    private Image arrowImage;
    [SerializeField]
    private Transform boxes;
    [SerializeField]
    private Transform tiles;
    [SerializeField]
    private Transform horizontalNumberTags;
    [SerializeField]
    private Transform verticalNumberTags;

    private void Start()
    {
        // Box 0 is selected only here, once, and OnDisable never clears it, so it stays selected
        // across later showings.
        boxes.GetChild(0).GetComponent<PixelBox>().isSelect = true;

        // The loop starts at 1, so box 0 is not given CheckAnswer.
        for (int a = 1; a < boxes.childCount; a++)
            boxes.GetChild(a).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        tiles.GetChild(6).GetComponent<Image>().color = Color.white;
        tiles.GetChild(7).GetComponent<Image>().color = Color.white;

        horizontalNumberTags.GetChild(1).GetChild(1).GetComponent<Text>().text = "3";
        verticalNumberTags.GetChild(1).GetChild(1).GetComponent<Text>().text = "2";

        tiles.GetChild(1).GetComponent<Image>().color = new Color32(222, 151, 194, 255);

        // Tag 0's number is wrapped in the same rich-text color tag Step6 uses.
        horizontalNumberTags.GetChild(0).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>2</color>";

        circleImage.DOFillAmount(1f, 1f).OnComplete(() =>
        {
            lineImage.DOFillAmount(1f, 0.5f).OnComplete(() =>
            {
                SoundManager.Instance.PlaySFX("HowToPopup");
                circleNumberImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    arrowImage.gameObject.SetActive(true);
                    // Here the arrow fills to 0.644 and moves to X 107.5, restarting every 2s.
                    arrowImage.DOFillAmount(0.644f, 2f).SetLoops(-1, LoopType.Restart);
                    arrowImage.rectTransform.DOAnchorPosX(107.5f, 2f).SetLoops(-1, LoopType.Restart);
                });
            });
        });
    }

    private void OnDisable()
    {
        arrowImage.gameObject.SetActive(false);
        arrowImage.DOKill(false);
        arrowImage.fillAmount = 0.087f;
        arrowImage.rectTransform.DOKill(false);
        arrowImage.rectTransform.anchoredPosition = new Vector2(-91.2f, 171.6f);
        circleNumberImage.DOKill(false);
        circleNumberImage.localScale = Vector3.zero;
        lineImage.DOKill(false);
        lineImage.fillAmount = 0f;
        circleImage.DOKill(false);
        circleImage.fillAmount = 0f;

        // Only the two answer boxes are reset, and box 0 keeps the selection it got in Start.
        boxes.GetChild(1).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(1).GetComponent<Image>().DOKill(false);
        boxes.GetChild(1).GetComponent<Image>().color = Color.white;
        boxes.GetChild(2).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(2).GetComponent<Image>().DOKill(false);
        boxes.GetChild(2).GetComponent<Image>().color =  Color.white;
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
        // Only indices 1 and 2 are checked, and both must be selected.
        for (int a = 1; a < 3; a++)
        {
            if (!boxes.GetChild(a).GetComponent<PixelBox>().isSelect)
                isClear = false;
        }

        if (isClear)
            howTo.Next();
    }
}
