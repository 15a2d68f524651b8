/*
 * Prepares the Chapter2 scene from saved progress and from GameManager's previous and destination
 * scene names. Start places the character and camera and swaps scenery. EntranceAnim picks an
 * Animator trigger or reopens the stage popup. PopupUI scales in as many stage boards as the saved
 * clears unlock, and MoveNextScene fades out and loads the cutscene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Chapter2 : Chapter
{
    [SerializeField] private GameObject _monster;
    [SerializeField] private Transform _character;
    [SerializeField] private SpriteRenderer _chairFace;
    [SerializeField] private Sprite _chairGoodfaceSpirte;
    [SerializeField] private SpriteRenderer _chiffonierFace;
    [SerializeField] private Sprite _goodChiffonierFaceSprite;
    [SerializeField] private GameObject _skipButton;

    protected override void Start()
    {
        base.Start();

        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Returning from these scenes sets the character to local x 4.2, with z becoming 0,
            // and the camera to x 1.99, the same spot MoveCameraPosToCenter uses.
            _character.localPosition = new Vector3(4.2f, _character.localPosition.y);
            Camera.main.transform.position
                = new Vector3(1.99f, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }

        // When stage 10004 is cleared but its clear animation is not yet flagged, the monster is
        // hidden and both faces get their good sprites.
        if (UserDatabase.userData.mapData[10004].bClear && !UserDatabase.userData.chapterClearAnimList[1])
        {
            _monster.SetActive(false);
            _chairFace.sprite = _chairGoodfaceSpirte;
            _chiffonierFace.sprite = _goodChiffonierFaceSprite;
        }

        // The skip button appears only when heading to another scene, which is the case in which
        // EntranceAnim plays Pass.
        if (!Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
        {
            _skipButton.SetActive(true);
        }
    }

    protected override void EntranceAnim()
    {
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending")
         || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Ending and CollectionBook reopen the popup, while Ingame gets neither the popup nor
            // an animation.
            if (!Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            if (Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                // The flag is cleared and saved before the trigger, so Entrance plays once per
                // save and later direct visits get Stop.
                if (UserDatabase.userData.chapterEntranceAnimList[1])
                {
                    UserDatabase.userData.chapterEntranceAnimList[1] = false;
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
            else
            {
                GetComponent<Animator>().enabled = true;
                GetComponent<Animator>().SetTrigger("Pass");
            }
        }

        // This runs last because the branches above read the old value.
        Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    }

    public override void PopupUI()
    {
        if (_optionToggle.transform.localScale.x != 1f)
        {
            Popup popup = _chapterUI.GetComponent<Popup>();

            if (popup.backgroundImage)
                popup.backgroundImage.DOFade(0.75f, 0.3f);

            // Two boards are shown by default, three once 10002 is cleared and four once 10003 is;
            // 10003 is checked first, so it wins.
            int boardCnt = 2;
            if (UserDatabase.userData.mapData[10003].bClear)
            {
                boardCnt = 4;
            }
            else if (UserDatabase.userData.mapData[10002].bClear)
            {
                boardCnt = 3;
            }

            for (int i = 0; i < boardCnt; i++)
            {
                // Any unfinished tween is stopped first so that repeat calls do not stack.
                popup._boards[i].DOKill();
                if (i == boardCnt - 1)
                {
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();
                    // Boards start 0.1 s apart and each takes 0.3 s, so with three boards the last
                    // ends at 0.5 s. It then turns on its fourth-child toggle while 10004 is
                    // uncleared, sets bCameraMove and stops the Button sound.
                    popup._boards[i].DOScale(1f, 0.3f)
                                    .SetDelay(i * 0.1f)
                                    .OnComplete(() =>
                                    {
                                        if (!UserDatabase.userData.mapData[10004].bClear)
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
        Camera.main.transform.DOLocalMoveX(1.99f, duration);
    }

    public void MoveCameraPosToLeft(float duration)
    {
        // At 1920×1080 the offset is 1460 × 1.778 × 0.005 ≈ 12.98, so the camera tweens to x ≈
        // 4.58.
        Camera.main.transform.DOLocalMoveX(-8.4f + (1460f * ((float)Screen.width / Screen.height) * 0.005f), duration);
    }

    public void MoveNextScene()
    {
        // The destination advances only if this chapter was the destination, so a further
        // destination is kept.
        if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
        {
            Singleton<GameManager>.Instance.DestSceneName = "Chapter3";
        }
        _fadeImage.gameObject.SetActive(true);
        // CutScene2 loads only after the 0.5 s fade to opaque completes.
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("CutScene2");
        });
    }
}
