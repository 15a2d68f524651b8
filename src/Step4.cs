/*
 * Shows the fourth tutorial step, which only plays an animation and has no answer check. Start
 * loads three language-specific text sprites. OnEnable moves prevButton, hides ingame and chains
 * three stages: the step texts fade in, then the no-answer image and its text, then nextButton
 * grows from zero and pulses without end. OnDisable makes the images transparent, kills the tweens
 * and shrinks the button back to zero so the sequence can replay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Step4 : MonoBehaviour
{
    [SerializeField]
    private HowTo howTo;
    [SerializeField]
    private Image stepTextImage;
    [SerializeField]
    private Image nextTextImage;
    [SerializeField]
    private Image noAnswerImage;
    [SerializeField]
    private Image noAnswerTextImage;
    [SerializeField]
    private Transform nextButton;
    [SerializeField]
    private GameObject ingame;
    [SerializeField]
    private RectTransform prevButton;

    private void Start()
    {
        stepTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_4", howTo.languageDirectory[ImageInfoManager.Instance.language]));
        nextTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_4-1", howTo.languageDirectory[ImageInfoManager.Instance.language]));
        noAnswerTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_4-2", howTo.languageDirectory[ImageInfoManager.Instance.language]));

        stepTextImage.SetNativeSize();
        nextTextImage.SetNativeSize();
        noAnswerTextImage.SetNativeSize();
    }

    private void OnEnable()
    {
        // This runs on every enable, not once in Start, so the button position and ingame state
        // are set each time the step is shown.
        prevButton.anchoredPosition = new Vector2(-170f, 180f);
        ingame.SetActive(false);

        stepTextImage.DOFade(1f, 0.5f);
        nextTextImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            noAnswerImage.DOFade(1f, 0.5f);
            noAnswerTextImage.DOFade(1f, 0.5f).OnComplete(() =>
            {
                // nextButton starts this tween from the zero scale left by OnDisable. After
                // reaching 1, it yo-yos between 1 and 1.1 forever because of the -1 loop count.
                nextButton.DOScale(1f, 0.5f).OnComplete(() =>
                {
                    nextButton.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                });
            });
        });
    }

    private void OnDisable()
    {
        stepTextImage.color = new Color(1f, 1f, 1f, 0f);
        nextTextImage.color = new Color(1f, 1f, 1f, 0f);
        noAnswerImage.color = new Color(1f, 1f, 1f, 0f);
        noAnswerTextImage.color = new Color(1f, 1f, 1f, 0f);
        // The fades that chain into the button's pulse are killed so it cannot start while hidden.
        nextTextImage.DOKill();
        noAnswerTextImage.DOKill();
        nextButton.DOKill(false);
        // Resetting the scale to zero means the next enable grows the button from nothing again.
        nextButton.localScale = Vector3.zero;
    }
}
