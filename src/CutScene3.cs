/*
 * Plays the third cut scene: Start places the camera at the same aspect-based x as CutScene2,
 * fades _fadeImage out and fires the Animator's Start trigger. Its methods slide the camera to the
 * center or to the left and fade into Chapter4.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CutScene3 : UIManager
{
    [SerializeField]
    private Image _fadeImage;

    private void Start()
    {
        Camera.main.transform.position = new Vector3(8.4f - (1460 * ((float)Screen.width / Screen.height)) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);

        _fadeImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            // Unlike CutScene2, the fade image stays active here, so MoveNextScene can fade it
            // without reactivating it.
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger("Start");
        });
    }

    public void MoveCameraPosToCenter(float duration)
    {
        Camera.main.transform.DOLocalMoveX(0, duration);
    }

    public void MoveCameraPosToLeft(float duration)
    {
        // The left target is −8.4 + 7.3 × width/height, about 4.58 on a 16:9 screen.
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460 * ((float)Screen.width / Screen.height)) * 0.005f, duration);
    }

    public void MoveNextScene()
    {
        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("Chapter4");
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
