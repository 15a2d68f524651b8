/*
 * Keeps a sprite flickering. After a random 0–2 s delay, it fades to a random alpha between 0.3
 * and 0.9 and back over 4 s, then starts again.
 */
using UnityEngine;
using DG.Tweening;

public class RandomFade : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _spriteRenderer = null;

    private void Start()
    {
        RestartFade();
    }

    private void RestartFade()
    {
        _spriteRenderer.DOFade(Random.Range(0.3f, 0.9f), 2f).SetLoops(2, LoopType.Yoyo).SetDelay(Random.Range(0f, 2f)).OnComplete(() =>
        {
            RestartFade();
        });
    }
}
