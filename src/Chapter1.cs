/*
 * Chapter 1 map scene. Start extends the base entry by choosing which props and camera position to
 * show, depending on whether the player came from "Main" or returned from "Ingame", "Ending" or
 * "CollectionBook", and on saved clear flags. EntranceAnim, called by the base after the fade,
 * picks an Animator trigger or opens the chapter popup, then records this scene as PrevSceneName.
 * PopupUI animates the popup boards in and enables camera panning. The remaining public methods
 * adjust the camera and character, or advance to "CutScene1".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class Chapter1 : Chapter
{
    [SerializeField]
    private GameObject _mainBackground;

    [SerializeField]
    private GameObject _monster;

    [SerializeField]
    private GameObject _bird;

    [SerializeField]
    private GameObject _character;

    [SerializeField]
    private GameObject _skipButton;

    /// <summary>
    /// Pulsing hint shown by PopupUI when map 10001 is not cleared and the "Intro" preference
    /// equals 2.
    /// </summary>
    [SerializeField]
    private Image _fingerImage;

    protected override void Start()
    {
        // base.Start runs first and starts the fade tween, so the camera position written below
        // overrides the base's aspect-based start position.
        base.Start();

        // Coming from "Main" the map starts at x = 8.4, with the main background shown.
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
        {
            _mainBackground.SetActive(true);

            Camera.main.transform.position = new Vector3(8.4f, Camera.main.transform.position.y, Camera.main.transform.position.z);

            if (UserDatabase.userData.mapData[10001].bClear)
            {
                _monster.SetActive(false);
            }

            // The skip button appears only when this scene is being passed through on the way to
            // another destination.
            if (!Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                _skipButton.SetActive(true);
            }
        }
        else
        {
            // On every entry not from "Main", the bird is hidden.
            _bird.SetActive(false);

            // Returning from one of these scenes places the character and camera at fixed
            // positions. The camera's 2.5 matches MoveCameraPosToCenter's target.
            if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame") || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending") || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
            {
                _character.transform.localPosition = new Vector3(-3.5f, _character.transform.localPosition.y);
                Camera.main.transform.position = new Vector3(2.5f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }

            // Unlike the "Main" branch, the monster is hidden here only while chapter clear
            // animation 0 is flagged false.
            if (UserDatabase.userData.mapData[10001].bClear && !UserDatabase.userData.chapterClearAnimList[0])
            {
                _monster.SetActive(false);
            }
        }
    }

    /// <summary>
    /// PrevSceneName still holds the scene the player came from, because the base calls this only
    /// after the fade and it is overwritten at the end.
    /// </summary>
    protected override void EntranceAnim()
    {
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
        {
            if (Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                // Saved first-visit flag: the first arrival plays "Entrance" and clears and saves
                // the flag, so later arrivals from "Main" play "StopFromMain" instead.
                if (UserDatabase.userData.chapterEntranceAnimList[0])
                {
                    UserDatabase.userData.chapterEntranceAnimList[0] = false;

                    UserDatabase.SaveUserData();

                    GetComponent<Animator>().enabled = true;

                    GetComponent<Animator>().SetTrigger("Entrance");
                }
                else
                {
                    GetComponent<Animator>().enabled = true;
                    GetComponent<Animator>().SetTrigger("StopFromMain");
                }
            }
            else
            {
                // Passing through on the way to another destination plays "Pass".
                GetComponent<Animator>().enabled = true;
                GetComponent<Animator>().SetTrigger("Pass");
            }
        }
        else if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame") || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending") || Singleton<GameManager>.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // Returning from "Ingame" does not open the popup, because the base already opened the
            // big map for that case.
            if (!Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            // Any other previous scene, including the empty name set by the Escape path elsewhere,
            // plays "Stop".
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger("Stop");
        }

        // From now on, PrevSceneName reports this chapter, so the next scene sees where the player
        // came from.
        Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    }

    public override void PopupUI()
    {
        // Opens only while the option toggle's x scale differs from 1. Otherwise nothing happens
        // and panning stays off.
        if (_optionToggle.transform.localScale.x != 1f)
        {
            Popup popup = _chapterUI.GetComponent<Popup>();

            if (popup.backgroundImage)
            {
                popup.backgroundImage.DOFade(0.75f, 0.3f);
            }

            // Boards scale to 1 one after another, 0.1 seconds apart. DOKill first cancels any
            // running tween on each board so repeated calls do not compete.
            for (int i = 0; i < popup._boards.Length; i++)
            {
                // Only board 1 carries the completion logic. If _boards has fewer than two
                // entries, bCameraMove is never set here and the map cannot be panned.
                if (i == 1)
                {
                    popup._boards[i].DOKill();
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();

                    popup._boards[i].DOScale(1f, 0.3f).SetDelay(i * 0.1f).OnComplete(() =>
                    {
                        // While map 10001 is not cleared, the toggle at board 1's child 3 is
                        // switched on when the board finishes opening.
                        if (!UserDatabase.userData.mapData[10001].bClear)
                        {
                            toggle.isOn = true;

                            if (PlayerPrefs.GetInt("Intro") == 2)
                            {
                                _fingerImage.gameObject.SetActive(true);
                                // SetLoops(-1, Yoyo) repeats the fade between its start alpha and
                                // 1 indefinitely, until the tween is killed.
                                _fingerImage.DOFade(1f, 1f).SetLoops(-1, LoopType.Yoyo);
                            }
                        }

                        // Panning is enabled only after board 1 has finished scaling in; CloseUI
                        // disables it again.
                        bCameraMove = true;

                        Singleton<SoundManager>.Instance.StopSFX("Button");
                    });
                }
                else
                {
                    popup._boards[i].DOKill();
                    popup._boards[i].DOScale(1f, 0.3f).SetDelay(i * 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Tweens the camera's local x to 2.5, the same value Start uses after returning from a game
    /// scene. These camera helpers do not clamp to the pan bounds.
    /// </summary>
    public void MoveCameraPosToCenter(float duration)
    {
        Camera.main.transform.DOLocalMoveX(2.5f, duration);
    }

    public void ChangeCharacterSorting(int sortingOrder)
    {
        _character.GetComponent<SortingGroup>().sortingOrder = sortingOrder;
    }

    public void MoveCameraPosToLeft(float duration)
    {
        Camera.main.transform.DOLocalMoveX(-2.925f, duration);
    }

    /// <summary>
    /// Advances DestSceneName from "Chapter1" to "Chapter2" before the fade, so whatever reads it
    /// after "CutScene1" sees the next chapter. Any other destination is left unchanged.
    /// </summary>
    public void MoveNextScene()
    {
        if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
        {
            Singleton<GameManager>.Instance.DestSceneName = "Chapter2";
        }

        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("CutScene1");
        });
    }
}
