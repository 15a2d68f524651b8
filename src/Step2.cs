/*
 * Drives a tutorial page whose rule is inverted: every box except index 3 must end up selected.
 * Start loads localized sprites and hooks CheckAnswer into each PixelBox. OnEnable fades in the
 * text and frame, reveals the boxes, staggers the check marks one second apart and scales in the
 * previous button. OnDisable returns all of these to transparent, unselected and white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Step2 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;

    [SerializeField] private Image stepTextImage;
    [SerializeField] private Image completeTextImage;
    [SerializeField] private Image frameImage;
    [SerializeField] private Image numberTagImage;
    [SerializeField] private Transform boxes;
    [SerializeField] private Image[] checkImages;
    [SerializeField] private Transform prevButton;

    private void Start()
    {
        // Suffix _2 selects this page's text, and _0 is the same completion text that the first
        // page loads.
        stepTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_2", howTo.languageDirectory[Singleton<ImageInfoManager>.Instance.language]));
        completeTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_0", howTo.languageDirectory[Singleton<ImageInfoManager>.Instance.language]));

        stepTextImage.SetNativeSize();
        completeTextImage.SetNativeSize();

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

                for (int i = 0; i < checkImages.Length; i++)
                {
                    // SetDelay(i) staggers the marks by whole seconds: index 0 fades at once,
                    // index 1 after 1 s and index 2 after 2 s.
                    checkImages[i].DOFade(1f, 0.5f).SetDelay(i);
                }
            });
        });
        // This runs in parallel with the fade chain rather than inside it.
        prevButton.DOScale(1f, 0.5f);
    }

    private void OnDisable()
    {
        stepTextImage.color = new Color(1f, 1f, 1f, 0f);
        completeTextImage.color = new Color(1f, 1f, 1f, 0f);
        frameImage.color = new Color(1f, 1f, 1f, 0f);
        numberTagImage.color = new Color(1f, 1f, 1f, 0f);

        boxes.gameObject.SetActive(false);
        for (int i = 0; i < boxes.childCount; i++)
        {
            boxes.GetChild(i).GetComponent<PixelBox>().isSelect = false;
            boxes.GetChild(i).GetComponent<Image>().DOKill();
            boxes.GetChild(i).GetComponent<Image>().color = Color.white;
        }

        for (int i = 0; i < checkImages.Length; i++)
        {
            checkImages[i].DOKill();
            // The marks return to transparent so the staggered fades replay on the next enable.
            checkImages[i].color = new Color(1f, 1f, 1f, 0f);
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

        for (int i = 0; i < boxes.childCount; i++)
        {
            // A box fails the test when its selection state equals whether it is index 3. Box 3
            // selected gives true == true and fails, and any other box left unselected gives false
            // == false and fails.
            if (boxes.GetChild(i).GetComponent<PixelBox>().isSelect == (i == 3))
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
