/*
 * Animates a popup's boards in and out with staggered scale tweens and an optional dimming
 * background; Close hides the object once its first board shrinks, and Off resets everything
 * instantly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Image backgroundImage;
    public Transform[] _boards;
    [SerializeField] protected float _popupScale = 1f;

    public void Open()
    {
        if (backgroundImage)
        {
            backgroundImage.DOFade(0.75f, 0.3f);
        }

        for (int i = 0; i < _boards.Length; i++)
        {
            _boards[i].DOKill();
            // Board i starts 0.1·i s later, so three boards begin at 0, 0.1 and 0.2 s.
            _boards[i].DOScale(_popupScale, 0.3f).SetDelay(i * 0.1f);
        }
    }

    public void Close()
    {
        if (backgroundImage)
        {
            backgroundImage.DOFade(0f, 0.3f);
        }

        for (int i = 0; i < _boards.Length; i++)
        {
            if (i == 0)
            {
                _boards[i].DOKill();
                // Delays run in reverse, so with three boards they are 0.2, 0.1 and 0 s. Board 0
                // finishes last at 0.5 s, and its callback deactivates the object. With no boards,
                // nothing deactivates it.
                _boards[i].DOScale(0f, 0.3f).SetDelay((_boards.Length - i - 1) * 0.1f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });
            }
            else
            {
                _boards[i].DOKill();
                _boards[i].DOScale(0f, 0.3f).SetDelay((_boards.Length - i - 1) * 0.1f);
            }
        }
    }

    public void Off()
    {
        if (backgroundImage)
        {
            backgroundImage.DOKill();
            backgroundImage.color = new Color(0f, 0f, 0f, 0f);
        }

        for (int i = 0; i < _boards.Length; i++)
        {
            // Killing first stops a pending Close tween on board 0 from deactivating the object
            // afterwards.
            _boards[i].DOKill();
            _boards[i].localScale = Vector3.zero;
        }
    }
}
