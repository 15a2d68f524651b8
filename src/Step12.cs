/*
 * Drives a tutorial page with a single target box. OnEnable paints tiles 23 and 24, darkens two
 * number tags, fills two circles one after the other, and then pulses the box between white and
 * pink without end. Selecting the box triggers CheckAnswer, which advances howTo after half a
 * second if the box is still selected. OnDisable stops the pulse and the circle tweens and resets
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Step12 : MonoBehaviour
{
    [SerializeField] private HowTo howTo;

    [SerializeField] private Image[] circleImages;
    [SerializeField] private PixelBox pixelBox;
    [SerializeField] private Transform tiles;
    [SerializeField] private Transform horizontalNumberTags;
    [SerializeField] private Transform verticalNumberTags;

    private void Start()
    {
        pixelBox.checkAnswer = CheckAnswer;
    }

    private void OnEnable()
    {
        tiles.GetChild(23).GetComponent<Image>().color = new Color32(132,74,85,255);
        tiles.GetChild(24).GetComponent<Image>().color = new Color32(132,74,85,255);
        horizontalNumberTags.GetChild(4).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>1 2</color>";
        verticalNumberTags.GetChild(4).GetChild(1).GetComponent<Text>().text = "<color=#323232FF>2</color>";

        circleImages[0].DOFillAmount(1f, 1f).OnComplete(() => {
            circleImages[1].DOFillAmount(1f, 1f).OnComplete(() => {
                // With Yoyo and -1 loops, the colour swings back and forth indefinitely from the
                // white set in OnDisable; only the DOKill there ends it.
                pixelBox.GetComponent<Image>().DOColor(new Color32(222,141,194,255), 0.5f).SetLoops(-1, LoopType.Yoyo);
            });
        });
    }

    private void OnDisable()
    {
        pixelBox.isSelect = false;
        pixelBox.GetComponent<Image>().DOKill();
        pixelBox.GetComponent<Image>().color = Color.white;

        circleImages[0].DOKill();
        circleImages[0].fillAmount = 0f;
        circleImages[1].DOKill();
        circleImages[1].fillAmount = 0f;
    }

    private void CheckAnswer()
    {
        StopAllCoroutines();

        StartCoroutine(CheckAnswerCoroutine());
    }

    private IEnumerator CheckAnswerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        // Because isSelect is read after the wait, a selection undone within that half second does
        // not advance the page.
        if (pixelBox.isSelect)
        {
            howTo.Next();
        }
    }
}
