/*
 * Drives a tutorial page where two of three boxes start selected and the player completes the row
 * by selecting the middle one. Start pre-selects boxes 1 and 3 and hooks CheckAnswer only onto box
 * 2. OnEnable resets a tile and a number tag, then chains the circle, line and number animations
 * into a looping arrow. OnDisable kills those tweens and restores their start values, and
 * CheckAnswer advances howTo once boxes 1 through 3 are all selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Step10 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;

    [SerializeField] private Image circleImage;
    [SerializeField] private Image lineImage;

    [SerializeField] private Transform circleNumberImage;
    [SerializeField] private Image arrowImage;
    
    [SerializeField] private Transform boxes;
    [SerializeField] private Transform tiles;
    [SerializeField] private Transform horizontalNumberTags;
    [SerializeField] private Transform verticalNumberTags;

    private void Start()
    {
        // These selections are set once and are never cleared by OnDisable, which resets only box
        // 2.
        boxes.GetChild(1).GetComponent<PixelBox>().isSelect = true;
        boxes.GetChild(3).GetComponent<PixelBox>().isSelect = true;

        boxes.GetChild(2).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        // Tile 12 is forced white and the tag text is set to a plain 3 on every enable, undoing
        // any other colouring applied to them while the page was inactive.
        tiles.GetChild(12).GetComponent<Image>().color = Color.white;
        verticalNumberTags.GetChild(2).GetChild(1).GetComponent<Text>().text = "3";

        circleImage.DOFillAmount(1f, 1f).OnComplete(() => {
            lineImage.DOFillAmount(1f, 0.5f).OnComplete(() => {
                Singleton<SoundManager>.Instance.PlaySFX("HowToPopup");
                circleNumberImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                    arrowImage.gameObject.SetActive(true);
                    
                    // Both arrow tweens loop without end, and only OnDisable's DOKill stops them.
                    arrowImage.DOFillAmount(0.638f, 2f).SetLoops(-1, LoopType.Restart);
                    arrowImage.rectTransform.DOAnchorPosY(-19.3f, 2f, false).SetLoops(-1, LoopType.Restart);
                });
            });
        });
    }

    private void OnDisable()
    {
        arrowImage.gameObject.SetActive(false);
        arrowImage.DOKill();
        arrowImage.fillAmount = 0.087f;
        arrowImage.rectTransform.DOKill();
        // The arrow returns to the fill and position its looping tweens start from.
        arrowImage.rectTransform.anchoredPosition = new Vector2(70.8f, 178f);

        circleNumberImage.DOKill();
        circleNumberImage.localScale = Vector3.zero;

        lineImage.DOKill();
        lineImage.fillAmount = 0f;

        circleImage.DOKill();
        circleImage.fillAmount = 0f;

        boxes.GetChild(2).GetComponent<PixelBox>().isSelect = false;
        boxes.GetChild(2).GetComponent<Image>().DOKill();
        boxes.GetChild(2).GetComponent<Image>().color = Color.white;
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

        // Only indices 1, 2 and 3 count; because 1 and 3 are preset, the result in practice
        // depends on box 2.
        for (int i = 1; i < 4; i++)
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
