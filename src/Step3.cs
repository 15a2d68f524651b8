/*
 * Shows the third tutorial step and waits until the player's box selection matches a fixed
 * pattern. Start loads language-specific text sprites and gives every box this step's CheckAnswer
 * callback. OnEnable plays a chain of fades that ends with the boxes shown and the check marks
 * revealed one at a time. OnDisable hides everything, clears selections and stops tweens, so each
 * enable replays the step from the start. Each CheckAnswer call restarts a half-second delayed
 * check that calls howTo.Next only on a match.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial step where every box but the third must end up selected; fades in its text and
/// frame, then reveals the boxes and check marks one after another.
/// </summary>
public class Step3 : MonoBehaviour
{
    [SerializeField]
    private HowTo howTo;
    [SerializeField]
    private Image stepTextImage;
    [SerializeField]
    private Image completeTextImage;
    [SerializeField]
    private Image frameImage;
    [SerializeField]
    private Image numberTagImage;
    [SerializeField]
    private Transform boxes;
    [SerializeField]
    private Image[] checkImages;

    private void Start()
    {
        // Both {0} slots are filled with the same entry, looked up in howTo.languageDirectory by
        // the current ImageInfoManager language.
        stepTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_3", howTo.languageDirectory[ImageInfoManager.Instance.language]));
        completeTextImage.sprite = Resources.Load<Sprite>(string.Format("HowToText/{0}/tutorial_lang_{0}_0", howTo.languageDirectory[ImageInfoManager.Instance.language]));

        // The sprite changes with the language, so each image is resized to its sprite's native
        // pixel size after the sprite is assigned.
        stepTextImage.SetNativeSize();
        completeTextImage.SetNativeSize();

        // Every child of boxes needs a PixelBox component, or GetComponent returns null and this
        // line throws.
        for (int a = 0; a < boxes.childCount; a++)
            boxes.GetChild(a).GetComponent<PixelBox>().checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        stepTextImage.DOFade(1f, 0.5f);
        // Both text fades run together for 0.5s, but only this one's completion moves the chain on
        // to the tag and frame.
        completeTextImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            numberTagImage.DOFade(1f, 0.5f);
            frameImage.DOFade(1f, 0.5f).OnComplete(() =>
            {
                boxes.gameObject.SetActive(true);
                // SetDelay(a) staggers the check marks by one second each: 0s, 1s, 2s and so on.
                for(int a=0;a<checkImages.Length;a++)
                    checkImages[a].DOFade(1f, 0.5f).SetDelay(a);
            });
        });
    }

    private void OnDisable()
    {
        // Alpha goes back to zero so the DOFade calls in the next OnEnable fade in from
        // transparent again.
        stepTextImage.color = new Color(1f, 1f, 1f, 0f);
        completeTextImage.color = new Color(1f, 1f, 1f, 0f);
        frameImage.color = new Color(1f, 1f, 1f, 0f);
        numberTagImage.color = new Color(1f, 1f, 1f, 0f);
        boxes.gameObject.SetActive(false);

        for (int a = 0; a < boxes.childCount; a++)
        {
            boxes.GetChild(a).GetComponent<PixelBox>().isSelect = false;
            boxes.GetChild(a).GetComponent<Image>().DOKill(false);
            boxes.GetChild(a).GetComponent<Image>().color = Color.white;
        }

        for (int a = 0; a < checkImages.Length; a++)
        {
            // Check-mark fades still waiting on their delay are killed here so they cannot appear
            // after the step is hidden.
            checkImages[a].DOKill(false);
            checkImages[a].color = new Color(1f, 1f, 1f, 0f);
        }
    }

    private void CheckAnswer()
    {
        // Each call cancels the pending check, so rapid clicks lead to a single check 0.5s after
        // the last one.
        StopAllCoroutines();
        StartCoroutine(CheckAnswerCoroutine());
    }

    private IEnumerator CheckAnswerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        bool isClear = true;
        for (int a = 0; a < boxes.childCount; a++)
        {
            // XOR is true when a box's selection differs from "is not index 2", so clear needs box
            // 2 unselected and every other box selected.
            if (boxes.GetChild(a).GetComponent<PixelBox>().isSelect ^ a != 2)
                isClear = false;
        }

        // A mismatch does nothing, and the step stays open for more clicks.
        if (isClear)
            howTo.Next();
    }
}
