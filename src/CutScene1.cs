/*
 * Plays the first cut scene: Start places the camera, fades _fadeImage out and then starts the
 * Animator with the Start trigger. Its public methods move the camera down, fade out into
 * Chapter2, or skip to GameManager's DestSceneName after stopping looping sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CutScene1 : UIManager
{
    [Header("")]
    [SerializeField]
    private Image _fadeImage;
    [SerializeField]
    private GameObject _skipButton;

    private void Start()
    {
        Transform cameraTransform = Camera.main.transform;
        // x = -5.475 + 7.3 × width/height, which is about 7.5 on a 16:9 screen.
        Vector3 cameraPosition = new Vector3(-5.475f + (1460 * ((float)Screen.width / Screen.height)) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);
        Camera.main.transform.position = cameraPosition;
        cameraTransform.position = cameraPosition;

        _fadeImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            // The Animator is enabled only after the 0.5 s fade, so the animation starts once the
            // scene is visible.
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger("Start");
        });
    }

    public void MoveCameraPosDown(float duration)
    {
        Camera.main.transform.DOMoveY(-7.3f, duration);
    }

    public void MoveNextScene()
    {
        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("Chapter2");
        });
    }

    public void SkipButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        _fadeImage.gameObject.SetActive(true);

        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            // These sounds are stopped only when the fade completes, so they keep playing
            // underneath the fade.
            StopSFX("Run");
            StopSFX("Foot");
            StopSFX("Gear");
            StopSFX("Lever");

            SceneManager.LoadScene(GameManager.Instance.DestSceneName);
        });
    }

    /// <summary>
    /// These wrappers fix SoundManager's loop flag, so a caller passes just the key.
    /// </summary>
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
