/*
 * Runs the Chapter4 scene, which is entered two ways. From Main, Start shows the main background,
 * starts the camera at x 8.4 and may show a skip button. Otherwise the bird is hidden and
 * returning players are placed at the center. EntranceAnim uses the same split, with FromMain
 * variants of the Entrance and Stop triggers. PopupUI reveals up to four boards, and MoveNextScene
 * loads Chapter5 directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Chapter4 : Chapter
{
    [SerializeField] private GameObject _mainBackground;
    [SerializeField] private GameObject _bird;
    [SerializeField] private Transform _character;
    [SerializeField] private GameObject _skipButton;
    [SerializeField] private GameObject _bear;
    [SerializeField] private GameObject _monster;

    protected override void Start()
    {
        base.Start();
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
        {
            _mainBackground.SetActive(true);
            Camera.main.transform.position
                = new Vector3(8.4f, Camera.main.transform.position.y, Camera.main.transform.position.z);

            // From Main, the bear and monster are hidden as soon as 20003 is cleared, without
            // checking the clear animation flag.
            if (UserDatabase.userData.mapData[20003].bClear)
            {
                _bear.SetActive(false);
                _monster.SetActive(false);
            }

            // The skip button shows only when this chapter is not the destination, matching the
            // Pass branch.
            if (!Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                _skipButton.SetActive(true);
            }
        }
        else
        {
            // Every arrival not from Main hides the bird.
            _bird.SetActive(false);

            if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
             || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
             || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
            {
                // The character gets a fixed local position of (2.35, -2.77, 0) and the camera
                // goes to x 0, the point MoveCameraPosToCenter uses.
                _character.localPosition = new Vector3(2.35f, -2.77f);
                Camera.main.transform.position
                    = new Vector3(0f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }

            // Off the Main path, the bear and monster are hidden only while the clear animation
            // flag is still false.
            if (UserDatabase.userData.mapData[20003].bClear && !UserDatabase.userData.chapterClearAnimList[3])
            {
                _bear.SetActive(false);
                _monster.SetActive(false);
            }
        }
    }

    protected override void EntranceAnim()
    {
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
        {
            if (Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                // Both entrance paths share flag index 3, so the first path taken consumes it and
                // the other path then plays its Stop trigger.
                if (UserDatabase.userData.chapterEntranceAnimList[3])
                {
                    UserDatabase.userData.chapterEntranceAnimList[3] = false;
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
        else if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
              || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
              || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Ending and CollectionBook reopen the popup, while Ingame triggers nothing.
            if (!Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            // Arriving from elsewhere with another destination sets no trigger and leaves the
            // Animator as it was.
            if (Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                if (UserDatabase.userData.chapterEntranceAnimList[3])
                {
                    UserDatabase.userData.chapterEntranceAnimList[3] = false;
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

        // This runs last, since the branches above read the previous scene.
        Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    }

    public override void PopupUI()
    {
        if (_optionToggle.transform.localScale.x != 1f)
        {
            Popup popup = _chapterUI.GetComponent<Popup>();

            if (popup.backgroundImage)
                popup.backgroundImage.DOFade(0.75f, 0.3f);

            int boardCnt = 2;
            // Four boards are shown once 20002 is cleared, three once 20001 is, and two otherwise;
            // 20002 takes precedence.
            if (UserDatabase.userData.mapData[20002].bClear)
            {
                boardCnt = 4;
            }
            else if (UserDatabase.userData.mapData[20001].bClear)
            {
                boardCnt = 3;
            }
            for (int i = 0; i < boardCnt; i++)
            {
                popup._boards[i].DOKill();
                if (i == boardCnt - 1)
                {
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();
                    // The last board's callback turns its toggle on unless 20003 is cleared.
                    popup._boards[i].DOScale(1f, 0.3f)
                                    .SetDelay(i * 0.1f)
                                    .OnComplete(() =>
                                    {
                                        if (!UserDatabase.userData.mapData[20003].bClear)
                                        {
                                            toggle.isOn = true;
                                        }
                                        bCameraMove = true;
                                        Singleton<SoundManager>.Instance.StopSFX("Button");
                                    });
                }
                else
                {
                    popup._boards[i].DOScale(1f, 0.3f).SetDelay(i * 0.1f);
                }
            }
        }
    }

    public void MoveCameraPosToCenter(float duration)
    {
        Camera.main.transform.DOLocalMoveX(0f, duration);
    }

    public void ChangeCharacterSorting(int sortingOrder)
    {
        _character.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = sortingOrder;
    }

    public void MoveCameraPosToLeft(float duration)
    {
        // This uses the same formula as the other chapters: about x 4.58 on a 16:9 screen, and
        // further right on wider screens.
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460f * ((float)Screen.width / Screen.height) * 0.005f), duration);
    }

    public void MoveNextScene()
    {
        // No cutscene follows here; Chapter5 loads directly after the fade.
        if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
        {
            Singleton<GameManager>.Instance.DestSceneName = "Chapter5";
        }
        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("Chapter5");
        });
    }
}
