/*
 * On Start, scales the board to full size with an overshoot ease; on close, shrinks it to zero and
 * then deactivates the parent object.
 */
using DG.Tweening;
using UnityEngine;

public class OptionCancel : MonoBehaviour {
    [SerializeField]
    private Transform board;

    // Start is called before the first frame update
    void Start() {
        board.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
    }

    public void CloseButton() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        board.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
            transform.parent.gameObject.SetActive(false);
        });
    }
}
