/*
 * Shows a splash image, starting cloud sign-in when auto-login is set, then loads the Main scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Intro2 : MonoBehaviour
{
    [SerializeField] Image splashImage;

    private void Start() {
        if (UserDatabase.userData.bAutoLogin) {
            Singleton<SocialManager>.Instance.Initialize((bool success) =>
            {
                if (success) Singleton<SocialManager>.Instance.LoadFromCloud();
            });
        }
        // The splash holds off 0.5 s, fades in over 2 s, holds 1 s and fades out over 2 s, so Main
        // loads about 5.5 s after Start.
        splashImage.DOFade(1f, 2f).SetDelay(0.5f).OnComplete(()=> {
            splashImage.DOFade(0f, 2f).SetDelay(1f).OnComplete(() =>
            {
                SceneManager.LoadScene("Main");
            });
        });
    }
}
