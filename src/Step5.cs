/*
 * Runs a board step that is passed once every box is selected. Start links each box's PixelBox to
 * CheckAnswer. OnEnable sets the board's tile colors and number-tag texts, shows ingame, and plays
 * a chain: the circle fills, then the line, then a sound plays and the circle number pops in, then
 * an arrow loops. OnDisable kills those tweens, puts back the fill amounts, scale and arrow
 * position the chain starts from, and deselects every box.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Step5 : MonoBehaviour
{
    [SerializeField]
    private HowTo howTo;
    [SerializeField]
    private GameObject ingame;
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
    [SerializeField]
    private RectTransform prevButton;

    private void Start()
    {
        for (int a = 0; a < boxes.childCount; a++)
            boxes.GetChild(a).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        // a * 5 picks tile indices 0, 5, 10, 15 and 20, the first child of each group of five.
        for (int a = 0; a < 5; a++)
            tiles.GetChild(a * 5).GetComponent<Image>().color = Color.white;

        // The second child of each tag holds its Text. These labels are written again on every
        // enable.
        horizontalNumberTags.GetChild(2).GetChild(1).GetComponent<Text>().text = "1 2";
        horizontalNumberTags.GetChild(3).GetChild(1).GetComponent<Text>().text = "1 3";
        horizontalNumberTags.GetChild(4).GetChild(1).GetComponent<Text>().text = "1 2";
        verticalNumberTags.GetChild(0).GetChild(1).GetComponent<Text>().text = "5";

        prevButton.anchoredPosition = new Vector2(-170f, 335f);
        ingame.SetActive(true);

        // DOFillAmount tweens from the current fill, which OnDisable has set to 0.
        circleImage.DOFillAmount(1f, 1f).OnComplete(() =>
        {
            lineImage.DOFillAmount(1f, 0.5f).OnComplete(() =>
            {
                SoundManager.Instance.PlaySFX("HowToPopup");
                // Ease.OutBack overshoots a little past scale 1 before it settles.
                circleNumberImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    arrowImage.gameObject.SetActive(true);
                    // Fill and Y movement both last 2s and use Restart, so they jump back to their
                    // start values together on every cycle.
                    arrowImage.DOFillAmount(1f, 2f).SetLoops(-1, LoopType.Restart);
                    arrowImage.rectTransform.DOAnchorPosY(-70f, 2f).SetLoops(-1, LoopType.Restart);
                });
            });
        });
    }

    private void OnDisable()
    {
        // The arrow is hidden until the chain reaches it again. Its fill and position go back to
        // the values that the Restart loops return to.
        arrowImage.gameObject.SetActive(false);
        arrowImage.DOKill(false);
        arrowImage.fillAmount = 0.087f;
        arrowImage.rectTransform.DOKill(false);
        arrowImage.rectTransform.anchoredPosition = new Vector2(-83.2f, 255f);
        circleNumberImage.DOKill(false);
        circleNumberImage.localScale = Vector3.zero;
        lineImage.DOKill(false);
        lineImage.fillAmount = 0f;
        circleImage.DOKill(false);
        circleImage.fillAmount = 0f;

        for (int a = 0; a < boxes.childCount; a++)
        {
            boxes.GetChild(a).GetComponent<PixelBox>().isSelect = false;
            boxes.GetChild(a).GetComponent<Image>().DOKill(false);
            boxes.GetChild(a).GetComponent<Image>().color = Color.white;
        }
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
        for (int a = 0; a < boxes.childCount; a++)
        {
            // A single unselected box is enough to fail the check.
            if (!boxes.GetChild(a).GetComponent<PixelBox>().isSelect)
                isClear = false;
        }

        if (isClear)
            howTo.Next();
    }
}
