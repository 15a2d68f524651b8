/*
 * On start, fades an image out over half a second and only then enables the animator and fires its
 * Start trigger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Ending : MonoBehaviour
{
    [SerializeField] private Image _fadeImage;
    [SerializeField] private Animator _animator;

    private void Start()
    {
        _fadeImage.DOFade(0f, 0.5f).OnComplete(() =>
        {
            _animator.enabled = true;
            _animator.SetTrigger("Start");
        });
    }
}
