/*
 * Drives the sixth chapter map scene according to the scene the player came from, read from
 * GameManager.Instance.PrevSceneName. Start sets the background, camera, bird, character and
 * flowers for that route. EntranceAnim picks an Animator trigger or opens the stage popup, and
 * finishes by recording this scene as the previous one. PopupUI scales the popup boards in one
 * after another, while the camera and scene methods tween the camera or fade out and load
 * Chapter7. Saved progress in UserDatabase.userData decides the board count, the flowers and
 * whether the entrance animation plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Chapter6 : Chapter
{
    [SerializeField]
    private GameObject _mainBackground;
    [SerializeField]
    private GameObject _bird;
    [SerializeField]
    private Transform _character;
    [SerializeField]
    private GameObject _flowers;
    [SerializeField]
    private GameObject _skipButton;

    protected override void Start()
    {
        base.Start();

        // Arriving from Main, the camera starts at x 8.4, and the skip button shows only when
        // DestSceneName names a scene other than this one.
        if (GameManager.Instance.PrevSceneName.Equals("Main"))
        {
            _mainBackground.SetActive(true);

            Camera.main.transform.position = new Vector3(8.4f, Camera.main.transform.position.y, Camera.main.transform.position.z);

            // On the Main route the flowers depend only on map 30002 being cleared.
            if (UserDatabase.userData.mapData[30002].bClear)
            {
                _flowers.SetActive(true);
            }

            if (!GameManager.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                _skipButton.SetActive(true);
            }
        }
        else
        {
            // Every other route hides the bird; Ingame, Ending and CollectionBook also put the
            // character at (0, -2.5) and center the camera on x 0.
            _bird.SetActive(false);

            if (GameManager.Instance.PrevSceneName.Equals("Ingame")
                || GameManager.Instance.PrevSceneName.Equals("Ending")
                || GameManager.Instance.PrevSceneName.Equals("CollectionBook"))
            {
                _character.localPosition = new Vector3(0, -2.5f);
                Camera.main.transform.position = new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }

            // On these routes the flowers also need chapterClearAnimList[5] to be false, a flag
            // the Main route ignores.
            if (UserDatabase.userData.mapData[30002].bClear)
            {
                if (!UserDatabase.userData.chapterClearAnimList[5])
                {
                    _flowers.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the Animator trigger for this entry. The Animator stays disabled until a trigger is
    /// chosen, so it never plays a default state first.
    /// </summary>
    protected override void EntranceAnim()
    {
        // Main has three outcomes: with this scene as destination and the entrance flag set,
        // EntranceFromMain; with the flag already cleared, StopFromMain; with another destination,
        // Pass.
        if (GameManager.Instance.PrevSceneName.Equals("Main"))
        {
            if (GameManager.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                if (UserDatabase.userData.chapterEntranceAnimList[5])
                {
                    // The flag is cleared and saved before the trigger is set, so the entrance
                    // plays once and later visits take the Stop branch.
                    UserDatabase.userData.chapterEntranceAnimList[5] = false;
                    UserDatabase.SaveUserData();

                    GetComponent<Animator>().enabled = true;
                    GetComponent<Animator>().SetTrigger("EntranceFromMain");
                }
                else
                {
                    GetComponent<Animator>().enabled = true;
                    GetComponent<Animator>().SetTrigger("StopFromMain");
                }
            }
            else
            {
                GetComponent<Animator>().enabled = true;
                GetComponent<Animator>().SetTrigger("Pass");
            }
        }
        else if (GameManager.Instance.PrevSceneName.Equals("Ingame")
            || GameManager.Instance.PrevSceneName.Equals("Ending")
            || GameManager.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Returning from Ingame plays no animation and no popup; Ending and CollectionBook
            // reopen the stage popup.
            if (!GameManager.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            // Any other previous scene animates only when this scene is the destination; otherwise
            // the Animator stays disabled.
            if (GameManager.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                if (UserDatabase.userData.chapterEntranceAnimList[5])
                {
                    UserDatabase.userData.chapterEntranceAnimList[5] = false;
                    UserDatabase.SaveUserData();

                    GetComponent<Animator>().enabled = true;
                    GetComponent<Animator>().SetTrigger("Entrance");
                }
                else
                {
                    GetComponent<Animator>().enabled = true;
                    GetComponent<Animator>().SetTrigger("Stop");
                }
            }
        }

        // This must stay last, because every branch above reads the old PrevSceneName.
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    }

    public override void PopupUI()
    {
        // The boards open only while _optionToggle's x scale is not exactly 1.
        if (_optionToggle.transform.localScale.x != 1)
        {
            Popup popup = _chapterUI.GetComponent<Popup>();

            if (popup.backgroundImage)
            {
                popup.backgroundImage.DOFade(0.75f, 0.3f);
            }

            // There are two boards, plus a third when map 30001 is cleared.
            int boardCount = 2;
            if (UserDatabase.userData.mapData[30001].bClear)
            {
                boardCount++;
            }

            for (int i = 0; i < boardCount; i++)
            {
                // DOKill stops any running tween on this board, so a repeated call restarts from
                // the current scale instead of stacking tweens.
                popup._boards[i].DOKill();

                // Each board starts 0.1 s after the previous one; with three boards the last
                // begins at 0.2 s and ends at 0.5 s. Only its completion turns on the toggle at
                // child index 3 when map 30002 is not cleared, sets bCameraMove and stops the
                // Button sound.
                if (i == boardCount - 1)
                {
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();

                    popup._boards[i].DOScale(1, 0.3f).SetDelay(i * 0.1f).OnComplete(() =>
                    {
                        if (!UserDatabase.userData.mapData[30002].bClear)
                        {
                            toggle.isOn = true;
                        }
                        bCameraMove = true;

                        Singleton<SoundManager>.Instance.StopSFX("Button");
                    });
                }
                else
                {
                    popup._boards[i].DOScale(1, 0.3f).SetDelay(i * 0.1f);
                }
            }
        }
    }

    public void MoveCameraPosToCenter(float duration)
    {
        Camera.main.transform.DOLocalMoveX(0, duration);
    }

    public void MoveCameraPosToLeft(float duration)
    {
        // The target x is -8.4 + 7.3 × width/height, since 1460 × 0.005 = 7.3; a 1920×1080 screen
        // gives -8.4 + 12.98 ≈ 4.58.
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460 * ((float)Screen.width / Screen.height)) * 0.005f, duration);
    }

    public void MoveNextScene()
    {
        // Advancing DestSceneName from Chapter6 to Chapter7 keeps it matching the scene about to
        // load; any other destination is left unchanged.
        if (GameManager.Instance.DestSceneName.Equals("Chapter6"))
        {
            GameManager.Instance.DestSceneName = "Chapter7";
        }

        // The fade image is activated before its alpha tween so the fade shows, and the load waits
        // for the 0.5 s fade to complete.
        _fadeImage.gameObject.SetActive(true);

        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("Chapter7");
        });
    }
}
