/*
 * Runs a chapter-select menu that can appear both in the "Main" scene and in other scenes. On
 * Start it reads the clear flags in UserDatabase.userData.mapData to lock or mark chapter buttons,
 * then wires their click handlers, so every lock is in place before any click can arrive. Each
 * chapter click stores destination and previous scene names on GameManager and starts a DOTween
 * transition that ends in SceneManager.LoadScene. In "Main" that transition is a camera pan
 * followed by a fade, and elsewhere it is the fade alone. The PlayerPrefs "Intro" flag shows a
 * pulsing finger hint in "Main" and redirects Main-scene chapter loads to "HowTo".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Dreamy : MonoBehaviour
{
    /// <summary>
    /// Sprite swapped onto child 1 of a button that SetChapterButtonActivation locks; SetNativeSize
    /// then resizes that child to the sprite.
    /// </summary>
    [SerializeField] Sprite lockedChapterSprite;

    /// <summary>
    /// Every chapter button is read by child index: child 1 must hold an Image, child 2 is any
    /// GameObject that gets hidden, child 3 a Text and child 4 an Image. Reordering the prefab's
    /// children makes GetComponent return null and the lock code throw.
    /// </summary>
    [SerializeField] Button chapter1Button;
    [SerializeField] Button chapter2Button;
    [SerializeField] Button chapter3Button;
    [SerializeField] Button chapter4Button;
    [SerializeField] Button chapter5Button;
    [SerializeField] Button chapter6Button;
    [SerializeField] Button chapter7Button;

    [SerializeField] Button collectionBookButton;
    [SerializeField] Toggle mainToggle;
    [SerializeField] GameObject mainUI;

    /// <summary>
    /// Backgrounds revealed when the camera pan starts: chapter1Background serves chapters 1 to 3,
    /// chapter4Background chapters 4 and 5, and chapter6Background chapters 6 and 7.
    /// </summary>
    [SerializeField] GameObject chapter1Background;
    [SerializeField] GameObject chapter4Background;
    [SerializeField] GameObject chapter6Background;
    
    /// <summary>
    /// Full-screen overlay shared by every transition; each handler activates it and tweens its
    /// alpha to 1 over 0.5 s before loading the next scene.
    /// </summary>
    [SerializeField] Image _fadeImage;
    [SerializeField] Animator _mainCharacterAnimator;
    [SerializeField] Image _fingerImage;

    /// <summary>
    /// Locks are applied before listeners are attached, so a locked button already has interactable
    /// set to false by the time it gets its listener and does not fire onClick.
    /// </summary>
    void Start()
    {
        SetChapterButtonActivation();
        SetUIEvents();

        // PlayerPrefs.GetInt returns 0 for a missing key, so the hint shows only once "Intro" has
        // been stored as exactly 1.
        if (SceneManager.GetActiveScene().name.Equals("Main") && PlayerPrefs.GetInt("Intro") == 1)
        {
            _fingerImage.gameObject.SetActive(true);
            // DOKill stops any tween already running on the image so a second fade loop cannot
            // stack on it. The alpha is then reset to 0 so the endless yoyo (SetLoops -1) pulses
            // from transparent to opaque and back, one second each way.
            _fingerImage.DOKill();
            _fingerImage.color = new Color(1, 1, 1, 0);
            _fingerImage.DOFade(1, 1).SetLoops(-1, LoopType.Yoyo);
        }
    }

    void Update()
    {
        // Escape takes the same path as the close button, so it plays the button sound and closes
        // the Popup on this GameObject.
        if(Input.GetKeyDown(KeyCode.Escape)) CloseButton();
    }

    /// <summary>
    /// Each cleared map does two jobs. It hides child 2 on the button of the chapter it belongs to,
    /// and it decides whether the next chapter stays open. For example, 10001 uncleared locks
    /// chapter 2, 10004 uncleared locks chapter 3, 20003 locks chapter 5 and 30002 locks chapter 7.
    /// Chapters 1, 4 and 6 are never locked here, and the maps 10008, 20006 and 30004 only hide
    /// markers.
    /// </summary>
    void SetChapterButtonActivation()
    {
        // If this map is not cleared, chapter 1's child 2 stays visible and chapter 2 is greyed
        // out: its child 1 gets the locked sprite, child 2 is hidden, and the text and icon turn
        // gray.
        if(UserDatabase.userData.mapData[10001].bClear)
        {
            chapter1Button.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            chapter2Button.interactable = false;
            chapter2Button.transform.GetChild(1).GetComponent<Image>().sprite = lockedChapterSprite;
            chapter2Button.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
            chapter2Button.transform.GetChild(2).gameObject.SetActive(false);
            chapter2Button.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
            chapter2Button.transform.GetChild(4).GetComponent<Image>().color = Color.gray;
        }

        // The two checks are independent. If 10001 is uncleared but 10004 is cleared, chapter 2
        // stays locked and this branch still hides its child 2, which the lock step had already
        // hidden.
        if(UserDatabase.userData.mapData[10004].bClear)
        {
            chapter2Button.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            chapter3Button.interactable = false;
            chapter3Button.transform.GetChild(1).GetComponent<Image>().sprite = lockedChapterSprite;
            chapter3Button.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
            chapter3Button.transform.GetChild(2).gameObject.SetActive(false);
            chapter3Button.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
            chapter3Button.transform.GetChild(4).GetComponent<Image>().color = Color.gray;
        }

        // Only hides chapter 3's marker; nothing in this method locks chapter 4, whatever the
        // state of 10008.
        if(UserDatabase.userData.mapData[10008].bClear)
        {
            chapter3Button.transform.GetChild(2).gameObject.SetActive(false);
        }

        if(UserDatabase.userData.mapData[20003].bClear)
        {
            chapter4Button.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            chapter5Button.interactable = false;
            chapter5Button.transform.GetChild(1).GetComponent<Image>().sprite = lockedChapterSprite;
            chapter5Button.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
            chapter5Button.transform.GetChild(2).gameObject.SetActive(false);
            chapter5Button.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
            chapter5Button.transform.GetChild(4).GetComponent<Image>().color = Color.gray;
        }

        if(UserDatabase.userData.mapData[20006].bClear)
        {
            chapter5Button.transform.GetChild(2).gameObject.SetActive(false);
        }

        if(UserDatabase.userData.mapData[30002].bClear)
        {
            chapter6Button.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            chapter7Button.interactable = false;
            chapter7Button.transform.GetChild(1).GetComponent<Image>().sprite = lockedChapterSprite;
            chapter7Button.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
            chapter7Button.transform.GetChild(2).gameObject.SetActive(false);
            chapter7Button.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
            chapter7Button.transform.GetChild(4).GetComponent<Image>().color = Color.gray;
        }

        if(UserDatabase.userData.mapData[30004].bClear)
        {
            chapter7Button.transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Listeners are added in code rather than in the Inspector; each one is added once per Start,
    /// so a button fires its handler once per click.
    /// </summary>
    void SetUIEvents()
    {
        chapter1Button.onClick.AddListener(Chapter1Button);
        chapter2Button.onClick.AddListener(Chapter2Button);
        chapter3Button.onClick.AddListener(Chapter3Button);
        chapter4Button.onClick.AddListener(Chapter4Button);
        chapter5Button.onClick.AddListener(Chapter5Button);
        chapter6Button.onClick.AddListener(Chapter6Button);
        chapter7Button.onClick.AddListener(Chapter7Button);
        collectionBookButton.onClick.AddListener(CollectionBookButton);
    }

    /// <summary>
    /// The destination and previous scene names are written to GameManager before any tween starts,
    /// so they are set even though the scene load happens seconds later.
    /// </summary>
    void Chapter1Button()
    {
        GameManager.Instance.DestSceneName = "Chapter1";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        // In "Main" the sequence is: animator trigger, a 0.5 s delay, a 3 s eased camera pan to x
        // = -17.88, then a 0.5 s fade. The load therefore comes about 4 s after the click. Outside
        // "Main" only the 0.5 s fade runs.
        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            // Turns the main toggle off as the transition begins.
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter1Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {     
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            // With "Intro" equal to 1 the scene loaded is "HowTo", not the
                            // chapter. DestSceneName already holds "Chapter1" at this point.
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter1");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter1");
            });
        }
    }

    /// <summary>
    /// Same sequence as Chapter1Button, with DestSceneName set to "Chapter2"; the pan shows
    /// chapter1Background and the non-Main fade loads "Chapter2".
    /// </summary>
    void Chapter2Button()
    {
        GameManager.Instance.DestSceneName = "Chapter2";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter1Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {     
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter1");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter2");
            });
        }
    }

    /// <summary>
    /// Same sequence as Chapter1Button, with DestSceneName set to "Chapter3"; the non-Main fade
    /// loads "Chapter3".
    /// </summary>
    void Chapter3Button()
    {
        GameManager.Instance.DestSceneName = "Chapter3";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter1Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {     
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter1");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter3");
            });
        }
    }

    /// <summary>
    /// Same sequence as Chapter1Button, but the pan reveals chapter4Background and the Main-scene
    /// fade loads "Chapter4", or "HowTo" while "Intro" is 1.
    /// </summary>
    void Chapter4Button()
    {
        GameManager.Instance.DestSceneName = "Chapter4";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter4Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter4");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter4");
            });
        }
    }

    /// <summary>
    /// Same sequence as Chapter4Button, with DestSceneName set to "Chapter5" and "Chapter5" loaded
    /// on the non-Main path.
    /// </summary>
    void Chapter5Button()
    {
        GameManager.Instance.DestSceneName = "Chapter5";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter4Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter4");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter5");
            });
        }
    }

    /// <summary>
    /// Same sequence again, using chapter6Background and loading "Chapter6", or "HowTo" while
    /// "Intro" is 1, from "Main".
    /// </summary>
    void Chapter6Button()
    {
        GameManager.Instance.DestSceneName = "Chapter6";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter6Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter6");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter6");
            });
        }
    }

    /// <summary>
    /// Same sequence as Chapter6Button, with DestSceneName set to "Chapter7" and "Chapter7" loaded
    /// on the non-Main path.
    /// </summary>
    void Chapter7Button()
    {
        GameManager.Instance.DestSceneName = "Chapter7";
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        if(SceneManager.GetActiveScene().name.Equals("Main"))
        {
            mainToggle.isOn = false;

            _mainCharacterAnimator.SetTrigger("Chapter");
            Camera.main.transform.DOMoveX(-17.88f, 3)
                .SetDelay(0.5f).SetEase(Ease.InOutQuad).OnStart(() =>
                {
                    chapter6Background.SetActive(true);
                    mainUI.gameObject.SetActive(false);
                })
                .OnComplete(() =>
                {
                    _fadeImage.gameObject.SetActive(true);
                    _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
                        {
                            if (PlayerPrefs.GetInt("Intro") == 1) SceneManager.LoadScene("HowTo");
                            else SceneManager.LoadScene("Chapter6");
                        });
                });
        }
        else
        {
            _fadeImage.gameObject.SetActive(true);
            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                SceneManager.LoadScene("Chapter7");
            });
        }
    }

    /// <summary>
    /// Plays the button sound and records only PrevSceneName; DestSceneName keeps whatever value it
    /// held before. The scene loads after the same 0.5 s fade in every scene, with no camera pan.
    /// </summary>
    void CollectionBookButton()
    {
        SoundManager.Instance.PlaySFX("Button");
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
        {
            SceneManager.LoadScene("CollectionBook");
        });
    }

    /// <summary>
    /// Public so UI events can call it as well as Update. It requires a Popup component on this
    /// same GameObject; without one, GetComponent returns null and the call throws.
    /// </summary>
    public void CloseButton()
    {
        SoundManager.Instance.PlaySFX("Button");
        GetComponent<Popup>().Close();
    }
}
