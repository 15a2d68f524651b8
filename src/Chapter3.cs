/*
 * Runs the Chapter3 scene with the same flow as the other chapters. Start restores a returning
 * character and camera and hides the monster after a fresh clear of 10008. EntranceAnim chooses
 * between the popup and an Animator trigger, and PopupUI reveals up to five boards. There is no
 * skip button and no Pass trigger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Chapter3 : Chapter
{
    [SerializeField] private Transform _character;
    [SerializeField] private GameObject _monsterBody;
    [SerializeField] private GameObject _monsterHead;

    protected override void Start()
    {
        base.Start();
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Camera x 1.7 matches MoveCameraPosToCenter, and the character keeps its y and gets z
            // 0.
            _character.localPosition = new Vector3(4.2f, _character.transform.localPosition.y);
            Camera.main.transform.position
                = new Vector3(1.7f, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }

        // Both monster parts stay hidden from the clear of 10008 until the clear animation flag is
        // set.
        if (UserDatabase.userData.mapData[10008].bClear && !UserDatabase.userData.chapterClearAnimList[2])
        {
            _monsterBody.SetActive(false);
            _monsterHead.SetActive(false);
        }
    }

    protected override void EntranceAnim()
    {
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            if (!Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            // Every arrival not from Ingame, Ending or CollectionBook lands here whatever
            // DestSceneName is. The flag is cleared and saved first, so Entrance plays once and
            // Stop plays afterwards.
            if (UserDatabase.userData.chapterEntranceAnimList[2])
            {
                UserDatabase.userData.chapterEntranceAnimList[2] = false;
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

        // This must stay last, because the checks above need the previous scene.
        Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    }

    public override void PopupUI()
    {
        if (_optionToggle.transform.localScale.x != 1f)
        {
            Popup popup = _chapterUI.GetComponent<Popup>();

            if (popup.backgroundImage)
                popup.backgroundImage.DOFade(0.75f, 0.3f);

            // Five boards are shown after 10007, else four after 10006, else three after 10005,
            // else two, and the popup's board list must hold that many.
            int boardCnt = 2;
            if (UserDatabase.userData.mapData[10007].bClear)
            {
                boardCnt = 5;
            }
            else if (UserDatabase.userData.mapData[10006].bClear)
            {
                boardCnt = 4;
            }
            else if (UserDatabase.userData.mapData[10005].bClear)
            {
                boardCnt = 3;
            }
            for (int i = 0; i < boardCnt; i++)
            {
                popup._boards[i].DOKill();
                if (i == boardCnt - 1)
                {
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();
                    // With five boards the last starts at 0.4 s and completes at 0.7 s, then turns
                    // its toggle on unless 10008 is cleared.
                    popup._boards[i].DOScale(1f, 0.3f)
                                    .SetDelay(i * 0.1f)
                                    .OnComplete(() =>
                                    {
                                        if (!UserDatabase.userData.mapData[10008].bClear)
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
        Camera.main.transform.DOLocalMoveX(1.7f, duration);
    }

    public void ChangeCharacterSorting(int sortingOrder)
    {
        // This requires a SortingGroup on the character, and the new order applies to its whole
        // group.
        _character.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = sortingOrder;
    }

    public void MoveCameraPosToLeft(float duration)
    {
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460f * ((float)Screen.width / Screen.height) * 0.005f), duration);
    }

    public void MoveNextScene()
    {
        // Chapter4 becomes the destination only when Chapter3 was, and CutScene3 loads after the
        // fade.
        if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
        {
            Singleton<GameManager>.Instance.DestSceneName = "Chapter4";
        }
        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("CutScene3");
        });
    }
}
