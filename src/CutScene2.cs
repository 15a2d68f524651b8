/*
 * Plays the second cut scene: Start sets the camera, fades _fadeImage out and hides it, then fires
 * the Animator's Start trigger. Its methods slide the camera left, fade into Chapter3, or skip to
 * DestSceneName after stopping looping sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CutScene2 : UIManager
{
    [SerializeField]
    private Image _fadeImage;

    private void Start()
    {
        // x = 8.4 − 7.3 × width/height; a 16:9 screen gives about −4.58, the negative of
        // MoveCameraPosToLeft's target.
        Camera.main.transform.position = new Vector3(8.4f - (1460 * ((float)Screen.width / Screen.height)) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);

        _fadeImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            // The image is deactivated after fading in, which is why MoveNextScene and SkipButton
            // reactivate it before fading back to opaque.
            _fadeImage.gameObject.SetActive(false);

            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger("Start");
        });
    }

    public void MoveCameraPosToLeft(float duration)
    {
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460 * ((float)Screen.width / Screen.height)) * 0.005f, duration);
    }

    public void MoveNextScene()
    {
        _fadeImage.gameObject.SetActive(true);

        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("Chapter3");
        });
    }

    public void SkipButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        _fadeImage.gameObject.SetActive(true);

        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            StopSFX("Run");
            StopSFX("Foot");
            StopSFX("Gear");
            StopSFX("Lever");

            SceneManager.LoadScene(GameManager.Instance.DestSceneName);
        });
    }

    protected void PlaySFXLoop(string key)
    {
        Singleton<SoundManager>.Instance.PlaySFX(key, true);
    }

    protected void PlaySFXOnce(string key)
    {
        Singleton<SoundManager>.Instance.PlaySFX(key, false);
    }

    protected void StopSFX(string key)
    {
        Singleton<SoundManager>.Instance.StopSFX(key);
    }
}
