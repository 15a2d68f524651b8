/*
 * Runs the Chapter5 scene. Start repositions a returning character and may give it the monster
 * sprite, EntranceAnim reopens the popup or picks Entrance or Stop, and PopupUI reveals up to four
 * boards. Stage 20006 and clear animation flag 4 drive both the sprite and the entrance choice.
 * MoveNextScene loads Chapter6 directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Chapter5 : Chapter
{
    [SerializeField] private Transform _character;
    [SerializeField] private Sprite _monsterSprite;

    protected override void Start()
    {
        base.Start();
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Returning places the character at (1.83, -2.5, 0) and the camera at x 0.
            _character.localPosition = new Vector3(1.83f, -2.5f);
            Camera.main.transform.position
                = new Vector3(0f, Camera.main.transform.position.y, Camera.main.transform.position.z);

            // The monster sprite is used unless 20006 is cleared and its clear animation flag is
            // false. For example, uncleared gives the monster sprite, while cleared with the flag
            // false leaves the sprite as it is.
            if (!UserDatabase.userData.mapData[20006].bClear || UserDatabase.userData.chapterClearAnimList[4])
            {
                _character.GetComponent<SpriteRenderer>().sprite = _monsterSprite;
            }
        }
    }

    protected override void EntranceAnim()
    {
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Only Ending and CollectionBook reopen the popup.
            if (!Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            // Entrance replays on every direct visit until 20006 is cleared, even after the flag
            // is spent. Stop needs both a cleared 20006 and a false flag, and DestSceneName is not
            // checked here.
            if (UserDatabase.userData.chapterEntranceAnimList[4] || !UserDatabase.userData.mapData[20006].bClear)
            {
                UserDatabase.userData.chapterEntranceAnimList[4] = false;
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

        // This runs last, so the checks above see the previous scene.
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
            // Four boards are shown after 20005, three after 20004, and two otherwise.
            if (UserDatabase.userData.mapData[20005].bClear)
            {
                boardCnt = 4;
            }
            else if (UserDatabase.userData.mapData[20004].bClear)
            {
                boardCnt = 3;
            }
            for (int i = 0; i < boardCnt; i++)
            {
                popup._boards[i].DOKill();
                if (i == boardCnt - 1)
                {
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();
                    // Its completion turns the last board's toggle on while 20006 is uncleared.
                    popup._boards[i].DOScale(1f, 0.3f)
                                    .SetDelay(i * 0.1f)
                                    .OnComplete(() =>
                                    {
                                        if (!UserDatabase.userData.mapData[20006].bClear)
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
        // This needs a SortingGroup on the character.
        _character.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = sortingOrder;
    }

    public void MoveCameraPosToLeft(float duration)
    {
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460f * ((float)Screen.width / Screen.height) * 0.005f), duration);
    }

    public void MoveNextScene()
    {
        // Chapter6 becomes the destination only if Chapter5 was, and Chapter6 loads after the
        // fade.
        if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
        {
            Singleton<GameManager>.Instance.DestSceneName = "Chapter6";
        }
        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("Chapter6");
        });
    }
}
