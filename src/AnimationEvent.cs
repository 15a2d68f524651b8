/*
 * Fades an image to opaque, then loads the scene GameManager records as previous and stores the
 * active scene name in its place.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimationEvent : MonoBehaviour
{
    [SerializeField] private Image _fadeImage;
    public void MovePrevScene()
    {
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() => 
        {
            // The old value is read before it is overwritten: in scene B with previous A, this
            // loads A and records B.
            string prevSceneName = Singleton<GameManager>.Instance.PrevSceneName;
            Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(prevSceneName);
        });
    }

    public void PlaySFXOnce(string key)
    {
        Singleton<SoundManager>.Instance.PlaySFX(key);
    }
}
