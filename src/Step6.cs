/*
 * Runs a board step with two boxes, where box 0 starts selected and the step is passed once box 1
 * is selected. OnEnable colors the board tiles, writes number-tag texts with rich-text color tags,
 * and plays the same circle, line, number and arrow chain as the other board steps. Here the arrow
 * loops along X. OnDisable kills the tweens, restores the start values and deselects both boxes.
 * It gives box 0 a set color instead of white.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Step6 : MonoBehaviour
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
        // On first activation Unity calls OnEnable before Start, and OnDisable clears this flag.
        // OnEnable therefore sets it again for every showing.
        boxes.GetChild(0).GetComponent<PixelBox>().isSelect = true;
        // Only box 1 is given CheckAnswer, so box 0 has no callback set by this class.
        boxes.GetChild(1).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        tiles.GetChild(1).GetComponent<Image>().color = Color.white;

        boxes.GetChild(0).GetComponent<PixelBox>().isSelect = true;

        horizontalNumberTags.GetChild(0).GetChild(1).GetComponent<Text>().text = "2";
        // Tiles 0, 5, 10, 15 and 20 get fixed colors here, rather than the white Step5 gives the
        // same indices.
        tiles.GetChild(0).GetComponent<Image>().color = new Color32(222, 151, 194, 255);
        tiles.GetChild(5).GetComponent<Image>().color = new Color32(222, 141, 194, 255);
        tiles.GetChild(10).GetComponent<Image>().color = new Color32(197, 103, 160, 255);
        tiles.GetChild(15).GetComponent<Image>().color = new Color32(197, 103, 160, 255);
        tiles.GetChild(20).GetComponent<Image>().color = new Color32(132, 74, 85, 255);

        // The first number in each label is wrapped in a rich-text color tag, which Unity's Text
        // renders when rich text is on.
        horizontalNumberTags.GetChild(2).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>1</color> 2";
        horizontalNumberTags.GetChild(3).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>1</color> 3";
        horizontalNumberTags.GetChild(4).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>1</color> 2";
        verticalNumberTags.GetChild(0).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>5</color>";

        circleImage.DOFillAmount(1f, 1f).OnComplete(() =>
        {
            lineImage.DOFillAmount(1f, 0.5f).OnComplete(() =>
            {
                SoundManager.Instance.PlaySFX("HowToPopup");
                circleNumberImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    arrowImage.gameObject.SetActive(true);
                    // The arrow fills only up to 0.421 and moves along X to 31.5, restarting every
                    // 2s.
                    arrowImage.DOFillAmount(0.421f, 2f).SetLoops(-1, LoopType.Restart);
                    arrowImage.rectTransform.DOAnchorPosX(31.5f, 2f).SetLoops(-1, LoopType.Restart);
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
        arrowImage.rectTransform.anchoredPosition = new Vector2(-91.2f, 248.6f);
        circleNumberImage.DOKill(false);
        circleNumberImage.localScale = Vector3.zero;
        lineImage.DOKill(false);
        lineImage.fillAmount = 0f;
        circleImage.DOKill(false);
        circleImage.fillAmount = 0f;

        boxes.GetChild(0).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(0).GetComponent<Image>().DOKill(false);
        // Box 0's image is set back to the same Color32 as tile 0 in OnEnable, not to white.
        boxes.GetChild(0).GetComponent<Image>().color = new Color32(222, 151, 194, 255);
        boxes.GetChild(1).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(1).GetComponent<Image>().DOKill(false);
        boxes.GetChild(1).GetComponent<Image>().color = Color.white;
    }

    private void CheckAnswer()
    {
        StopAllCoroutines();
        StartCoroutine(CheckAnswerCoroutine());
    }

    private IEnumerator CheckAnswerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        // Only box 1's flag is checked, since box 0 is always preset.
        if(boxes.GetChild(1).GetComponent<PixelBox>().isSelect)
        {
            howTo.Next();
        }
    }
}
