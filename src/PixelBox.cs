/*
 * A cell that toggles its selection when pressed. Its state can also be copied by dragging: while
 * the left mouse button is held, entering another cell sets that cell to match the cell where the
 * press began. Every change of selection hides the optional arrow, tweens the image color and then
 * invokes checkAnswer.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class PixelBox : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler {
    public Action checkAnswer;
    [SerializeField]
    private GameObject arrow;

    private bool _isSelect;
    public bool isSelect {
        get {
            return _isSelect;
        }
        // DOKill cancels the previous color tween without completing it, so only the latest
        // change's callback runs checkAnswer. A selected cell fades to changingColor and a cleared
        // one to white, both over 0.5 s.
        set {
            if (arrow) {
                arrow.SetActive(false);
            }

            _isSelect = value;
            if (_isSelect) {
                GetComponent<Image>().DOKill();
                GetComponent<Image>().DOColor(changingColor, 0.5f).OnComplete(() => {
                    if (checkAnswer != null) {
                        checkAnswer();
                    }
                });
            } else {
                GetComponent<Image>().DOKill();
                GetComponent<Image>().DOColor(Color.white, 0.5f).OnComplete(() => {
                    if (checkAnswer != null) {
                        checkAnswer();
                    }
                });
            }
        }
    }

    [SerializeField]
    private Color changingColor = Color.white;
    public bool isActive = true;

    /// <summary>
    /// The sound plays on every entry while the button is held, even when the cell is inactive or
    /// unchanged. The cell changes only when its state differs from the pressed cell's.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData) {
        if (Input.GetKey(KeyCode.Mouse0)) {
            Singleton<SoundManager>.Instance.PlaySFX("PixelSelect");

            if (isActive && eventData.pointerPress && eventData.pointerPress.GetComponent<PixelBox>()) {
                if (isSelect) {
                    if (!eventData.pointerPress.GetComponent<PixelBox>().isSelect) {
                        isSelect = false;
                    }
                } else {
                    if (eventData.pointerPress.GetComponent<PixelBox>().isSelect) {
                        isSelect = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flips the selection if the cell is active; an inactive cell only plays the sound.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        Singleton<SoundManager>.Instance.PlaySFX("PixelSelect");

        if (isActive) {
            if (isSelect) {
                isSelect = false;
            } else {
                isSelect = true;
            }
        }
    }
}
