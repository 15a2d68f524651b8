/*
 * Drives the seventh chapter map scene from the scene recorded in
 * GameManager.Instance.PrevSceneName. Start repositions the character and camera when returning
 * from Ingame, Ending or CollectionBook. EntranceAnim either reopens the stage popup or chooses
 * the Entrance or Stop trigger, then records this scene as the previous one. ExitAnim and PopupUI
 * both open the boards, whose count and final toggle depend on saved map clears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Chapter7 : Chapter
{
    [SerializeField]
    private Transform _character;

    protected override void Start()
    {
        base.Start();

        if (GameManager.Instance.PrevSceneName.Equals("Ingame")
            || GameManager.Instance.PrevSceneName.Equals("Ending")
            || GameManager.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            // The character goes to (0, -2.48), slightly off Chapter6's -2.5, and the camera
            // centers on x 0.
            _character.localPosition = new Vector3(0, -2.48f);
            Camera.main.transform.position = new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
    }

    protected override void EntranceAnim()
    {
        if (GameManager.Instance.PrevSceneName.Equals("Ingame")
            || GameManager.Instance.PrevSceneName.Equals("Ending")
            || GameManager.Instance.PrevSceneName.Equals("CollectionBook"))
        {
            if (!GameManager.Instance.PrevSceneName.Equals("Ingame"))
            {
                PopupUI();
            }
        }
        else
        {
            // Unlike Chapter6 there is no destination check here. Any other previous scene plays
            // Entrance once, clearing and saving chapterEntranceAnimList[6] first, and then plays
            // Stop on later visits.
            if (UserDatabase.userData.chapterEntranceAnimList[6])
            {
                UserDatabase.userData.chapterEntranceAnimList[6] = false;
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

        // This is kept after the branches, which read the old value.
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
    }

    public override void ExitAnim()
    {
        PopupUI();
    }

    public override void PopupUI()
    {
        if (_optionToggle.transform.localScale.x != 1)
        {
            Popup popup = _chapterUI.GetComponent<Popup>();

            if (popup.backgroundImage)
            {
                popup.backgroundImage.DOFade(0.75f, 0.3f);
            }

            // A third board is added when map 30003 is cleared; the last board's toggle is
            // switched on after its scale tween only when map 30004 is not cleared.
            int boardCount = 2;
            if (UserDatabase.userData.mapData[30003].bClear)
            {
                boardCount++;
            }

            for (int i = 0; i < boardCount; i++)
            {
                popup._boards[i].DOKill();

                if (i == boardCount - 1)
                {
                    Toggle toggle = popup._boards[i].GetChild(3).GetComponent<Toggle>();

                    popup._boards[i].DOScale(1, 0.3f).SetDelay(i * 0.1f).OnComplete(() =>
                    {
                        if (!UserDatabase.userData.mapData[30004].bClear)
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
}
