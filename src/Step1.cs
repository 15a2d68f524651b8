/*
 * Drives one tutorial page in which the player must select every box. Start loads the localized
 * step and completion text sprites and registers CheckAnswer as the checkAnswer callback of each
 * PixelBox under boxes. OnEnable plays a chained fade-in that reveals the boxes and then starts a
 * looping arrow animation. OnDisable puts every image, box and tween back to its hidden starting
 * state, so the next enable replays the page from scratch. CheckAnswer waits half a second and
 * advances howTo once all boxes report isSelect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Step1 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;

    [SerializeField] private Image stepTextImage;
    [SerializeField] private Image completeTextImage;
    [SerializeField] private Image frameImage;
    [SerializeField] private Image numberTagImage;
    [SerializeField] private Image arrowImage;
    [SerializeField] private Transform boxes;

    [SerializeField] private Transform prevButton;

    private void Start()
    {
        // The language index from ImageInfoManager picks a folder name from
        // howTo.languageDirectory, which fills both {0} slots; suffix _1 is this page's text and
        // _0 is the completion text.
        stepTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_1", howTo.languageDirectory[Singleton<ImageInfoManager>.Instance.language]));
        completeTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_0", howTo.languageDirectory[Singleton<ImageInfoManager>.Instance.language]));

        stepTextImage.SetNativeSize();
        completeTextImage.SetNativeSize();

        // Every child of boxes must carry a PixelBox, or GetComponent returns null and the
        // assignment throws.
        for (int i = 0; i < boxes.childCount; i++)
        {
            boxes.GetChild(i).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
        }
    }

    private void OnEnable()
    {
        stepTextImage.DOFade(1f, 0.5f);
        completeTextImage.DOFade(1f, 0.5f).OnComplete(() => {
            numberTagImage.DOFade(1f, 0.5f);

            frameImage.DOFade(1f, 0.5f).OnComplete(() => {
                boxes.gameObject.SetActive(true);

                // Both arrow tweens wait one second and then loop forever; only the DOKill calls
                // in OnDisable stop them.
                arrowImage.DOFillAmount(1f, 2f).SetLoops(-1, LoopType.Restart).SetDelay(1f);
                arrowImage.rectTransform.DOAnchorPosX(360f,2f,false).SetLoops(-1, LoopType.Restart).SetDelay(1f).OnStart(
                    ()=> {arrowImage.gameObject.SetActive(true);}
                );
            });
        });

        // Keeps the previous-page button shrunk to nothing on this page.
        prevButton.localScale = Vector3.zero;
    }

    private void OnDisable()
    {
        // Alpha goes back to zero so that the DOFade calls in OnEnable start from invisible on the
        // next activation.
        stepTextImage.color = new Color(1f, 1f, 1f, 0f);
        completeTextImage.color = new Color(1f, 1f, 1f, 0f);
        frameImage.color = new Color(1f, 1f, 1f, 0f);
        numberTagImage.color = new Color(1f, 1f, 1f, 0f);

        arrowImage.gameObject.SetActive(false);
        arrowImage.rectTransform.DOKill();
        arrowImage.DOKill();
        // Position and fill are restored to the values the looping tweens start from, because
        // killing a tween leaves the arrow wherever it stopped.
        arrowImage.rectTransform.anchoredPosition = new Vector2(50f, 0f);
        arrowImage.fillAmount = 0.126f;

        boxes.gameObject.SetActive(false);
        for (int i = 0; i < boxes.childCount; i++)
        {
            boxes.GetChild(i).GetComponent<PixelBox>().isSelect = false;
            boxes.GetChild(i).GetComponent<Image>().DOKill();
            boxes.GetChild(i).GetComponent<Image>().color = Color.white;
        }
    }

    private void CheckAnswer()
    {
        // Restarting the coroutine means several quick selections produce only one check, half a
        // second after the last one.
        StopAllCoroutines();

        StartCoroutine(CheckAnswerCoroutine());
    }

    private IEnumerator CheckAnswerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        bool isClear = true;

        // The page clears only when every child is selected; a single unselected box keeps isClear
        // false.
        for (int i = 0; i < boxes.childCount; i++)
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
