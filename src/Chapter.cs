/*
 * Base behaviour for a chapter map scene. Start fades the scene in through _fadeImage and opens
 * the big map popup when returning from "Ingame". When this scene is GameManager's destination and
 * the previous scene was neither "Ending" nor "Ingame", it also shows a localized chapter title,
 * then calls the EntranceAnim hook. Update maps Escape to a fade back to "Main" and, while
 * bCameraMove is set, turns one-finger or mouse drags into horizontal camera panning clamped to
 * aspect-dependent bounds. Subclasses override EntranceAnim and PopupUI, and CloseUI clears
 * bCameraMove again. Routing is read from and written to GameManager's PrevSceneName and
 * DestSceneName.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Chapter : MonoBehaviour
{
    /// <summary>
    /// Activated and opened by Start when the previous scene is "Ingame". While it is active,
    /// Escape does nothing.
    /// </summary>
    [SerializeField]
    protected GameObject bigMapPopup;

    /// <summary>
    /// Full-screen overlay shared by every transition: faded out on entry and deactivated, then
    /// reactivated and faded to opaque before each scene load.
    /// </summary>
    [SerializeField]
    protected Image _fadeImage;

    [SerializeField]
    protected GameObject _chapterUI;

    /// <summary>
    /// Its transform's x scale works as a state flag: Escape is honoured only at exactly 1, and
    /// Chapter1.PopupUI only runs when it is not 1. Any drag start turns the toggle off.
    /// </summary>
    [SerializeField]
    public Toggle _optionToggle;

    /// <summary>
    /// While this object is active, Escape is ignored.
    /// </summary>
    [SerializeField]
    private GameObject _dreamy;

    /// <summary>
    /// Expects at least three children: 0 is an Image, 1 is the Text that receives the chapter
    /// name, 2 is another Image. All three are faded together.
    /// </summary>
    [SerializeField]
    private Transform _title;

    /// <summary>
    /// Gate for drag panning in Update. Start and CloseUI set it false; a subclass
    /// (Chapter1.PopupUI) sets it true once its UI has opened.
    /// </summary>
    protected bool bCameraMove;

    /// <summary>
    /// Screen position where the current drag began. Vector2.zero means "no drag in progress", so a
    /// press over UI, which never sets it, does not pan.
    /// </summary>
    private Vector2 touchPos = Vector2.zero;
    /// <summary>
    /// Camera local position captured at drag start; each frame's pan offset is added to this, not
    /// to the current position, so movement does not accumulate.
    /// </summary>
    private Vector3 cameraPos;

    protected virtual void Start()
    {
        // Scales the drag threshold with screen density, truncated to int. For example, at 454
        // dpi: 0.5 * 454 / 4.54 = 50 pixels.
        EventSystem.current.pixelDragThreshold = (int)(0.5f * Screen.dpi / 4.54f);
        bCameraMove = false;
        touchPos = Vector2.zero;

        // Places the camera on the right pan bound. With h = 1460 * (width / height) * 0.005, the
        // bounds used in Update are -8.4 + h and 8.4 - h. At an aspect of 0.5: h = 3.65, the
        // bounds are -4.75 and 4.75, and the camera starts at x = 4.75. Chapter1 may overwrite
        // this after base.Start returns.
        Camera.main.transform.position = new Vector3(8.4f - 1460 * ((float)Screen.width / Screen.height) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);

        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame"))
        {
            bigMapPopup.SetActive(true);
            bigMapPopup.GetComponent<BigMapPopup>().Open();
        }
        else if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending"))
        {
            // Starting from opaque white makes the fade below come out of white instead of
            // whatever colour the image had.
            _fadeImage.color = Color.white;
        }

        // Everything after the fade, including the title and EntranceAnim, runs only once this 0.5
        // second tween completes, so subclasses that read state in EntranceAnim see it as set in
        // their own Start.
        _fadeImage.DOFade(0f, 0.5f).OnComplete(() =>
        {
            // Resets to transparent black so later fades to alpha 1 (Escape, SkipButton) end on
            // black, even after the white "Ending" entry.
            _fadeImage.color = new Color(0f, 0f, 0f, 0f);
            _fadeImage.gameObject.SetActive(false);

            // The title only appears when the player has arrived at the intended scene, not when
            // passing through it on the way to another one.
            if (Singleton<GameManager>.Instance.DestSceneName.Equals(SceneManager.GetActiveScene().name))
            {
                // Returning from "Ending" or "Ingame" skips the title.
                if (!(Singleton<GameManager>.Instance.PrevSceneName.Equals("Ending") || Singleton<GameManager>.Instance.PrevSceneName.Equals("Ingame")))
                {
                    // Only these seven languages set a title, and only for scene names "Chapter1"
                    // to "Chapter7". Any other language or scene leaves the Text with whatever it
                    // already shows.
                    switch (Singleton<ImageInfoManager>.Instance.language)
                    {
                        case SystemLanguage.Korean:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "숲을 헤매는 소녀";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "어두운 방";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "믿음의 새장";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "욕심의 숲 1장";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "욕심의 숲 2장";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "꿈의 정원으로";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "깨어나다";
                            }

                            break;
                        case SystemLanguage.English:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Wandering in a Forest";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Dark Room";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Birdcage of Trust";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Forest of Greed: Chapter 1";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Forest of Greed: Chapter 2";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "To the Garden of Dreams";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Awake";
                            }

                            break;
                        case SystemLanguage.Japanese:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "森を彷徨う少女";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "暗い夜";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "信頼の鳥かご";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "欲の森 1章";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "欲の森 2章";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "夢の庭へ";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "目覚め";
                            }

                            break;
                        case SystemLanguage.German:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Durch den Wald hindurch";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Dunkles Zimmer";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Vogelkäfig des Vertrauens";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Wald der Gier: Kapitel 1";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Wald der Gier: Kapitel 2";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Zum Garten der Träume";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Erwacht";
                            }

                            break;
                        case SystemLanguage.French:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Vagabondage dans une forêt";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Chambre sombre";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Cage à oiseau de confiance";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Forêt de la cupidité\u00A0: Chapitre 1";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Forêt de la cupidité\u00A0: Chapitre 2";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Vers le jardin des rêves";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Éveillée";
                            }

                            break;
                        case SystemLanguage.Spanish:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Vagando en un bosque";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Habitación oscura";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "La jaula de la confianza";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Bosque de la Ambición: Capítulo 1";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Bosque de la Ambición: Capítulo 2";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Al Jardín de los Sueños";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Despertar";
                            }

                            break;
                        case SystemLanguage.Russian:
                            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter1"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Блуждание по лесу";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Темная комната";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Клетка доверия";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter4"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Лес жадности: Часть 1";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Лес жадности: Часть 2";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter6"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "В сад снов";
                            }
                            else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                            {
                                _title.GetChild(1).GetComponent<Text>().text = "Пробуждение";
                            }

                            break;
                    }

                    // The title object is shown before its fades start and is hidden again only by
                    // the completion callback of child 0's fade-out.
                    _title.gameObject.SetActive(true);

                    // Child 0's fade-in drives the timing. When it completes, all three children
                    // fade out over 0.5 seconds after a 3 second hold, so the title is visible for
                    // about 4 seconds in total.
                    _title.GetChild(0).GetComponent<Image>().DOFade(1f, 0.5f).OnComplete(() =>
                    {
                        _title.GetChild(0).GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(3f).OnComplete(() =>
                        {
                            _title.gameObject.SetActive(false);
                        });

                        // These fade-outs have no callbacks; they end together with child 0's,
                        // whose callback deactivates the whole title.
                        _title.GetChild(1).GetComponent<Text>().DOFade(0f, 0.5f).SetDelay(3f);
                        _title.GetChild(2).GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(3f);
                    });

                    // Children 1 and 2 fade in alongside child 0 but are not chained, so their
                    // fade-outs start only from child 0's completion.
                    _title.GetChild(1).GetComponent<Text>().DOFade(1f, 0.5f);
                    _title.GetChild(2).GetComponent<Image>().DOFade(1f, 0.5f);
                }
            }

            // Called on every entry after the fade, whether or not a title was shown.
            EntranceAnim();
        });
    }

    /// <summary>
    /// Runs every frame: first the Escape check, then drag panning if enabled. Touch input takes
    /// precedence over the mouse, which is read only when no finger is down.
    /// </summary>
    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the option toggle's x scale is not exactly 1, the big map is
            // open, or _dreamy is active.
            if (_optionToggle.transform.localScale.x == 1f && !bigMapPopup.activeSelf && !_dreamy.activeSelf)
            {
                Singleton<SoundManager>.Instance.PlaySFX("Button", false);

                _fadeImage.gameObject.SetActive(true);
                _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
                {
                    // Clearing PrevSceneName before loading "Main" means no scene-name branch
                    // keyed on the previous scene matches on the next entry.
                    Singleton<GameManager>.Instance.PrevSceneName = string.Empty;
                    SceneManager.LoadScene("Main");
                });
            }
        }

        // Panning follows only the x axis. The offset is (start.x - current.x) * 0.01, so dragging
        // 200 pixels left moves the camera 2 units right, and vice versa.
        if (bCameraMove)
        {
            // Two or more fingers fall through both branches, so multi-touch neither pans nor
            // reaches the mouse path.
            if (Input.touchCount == 1)
            {
                switch (Input.touches[0].phase)
                {
                    case TouchPhase.Began:
                        // Pointer id 0 is the first finger. A touch starting on UI leaves touchPos
                        // at zero, so the following Moved and Stationary phases do not pan.
                        if (!EventSystem.current.IsPointerOverGameObject(0))
                        {
                            touchPos = Input.touches[0].position;
                            cameraPos = Camera.main.transform.localPosition;

                            // Starting any drag on the map closes the option toggle.
                            _optionToggle.isOn = false;
                        }
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        // A drag that began at exactly screen (0, 0) is treated as no drag.
                        if (touchPos != Vector2.zero)
                        {
                            // Sets the local position, but the clamp below reads and writes world
                            // position, so the two match only while the camera has no offset
                            // parent.
                            Camera.main.transform.localPosition = cameraPos + new Vector3((touchPos.x - Input.touches[0].position.x) * 0.01f, 0f, 0f);

                            // Clamp to [-8.4 + h, 8.4 - h], with h computed as in Start. Only one
                            // side is corrected per frame, because the checks form an else-if
                            // chain.
                            if (Camera.main.transform.position.x < -8.4f + 1460 * ((float)Screen.width / Screen.height) * 0.005f)
                            {
                                Camera.main.transform.position = new Vector3(-8.4f + 1460 * ((float)Screen.width / Screen.height) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);
                            }
                            else if (Camera.main.transform.position.x > 8.4f - 1460 * ((float)Screen.width / Screen.height) * 0.005f)
                            {
                                Camera.main.transform.position = new Vector3(8.4f - 1460 * ((float)Screen.width / Screen.height) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);
                            }
                        }
                        break;
                    // Ending the touch clears the sentinel, so the next press must start a new
                    // drag.
                    case TouchPhase.Ended:
                        touchPos = Vector2.zero;
                        break;
                }
            }
            else if (Input.touchCount == 0)
            {
                // Mouse handling mirrors the touch phases: key down starts the drag, held key
                // pans, key up ends it. Pointer id -1 is the left mouse button's id for
                // IsPointerOverGameObject.
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    if (!EventSystem.current.IsPointerOverGameObject(-1))
                    {
                        touchPos = Input.mousePosition;
                        cameraPos = Camera.main.transform.localPosition;

                        _optionToggle.isOn = false;
                    }
                }
                else if (Input.GetKey(KeyCode.Mouse0))
                {
                    if (touchPos != Vector2.zero)
                    {
                        // Same offset and clamp as the touch path, using the mouse x instead of
                        // the finger x.
                        Camera.main.transform.localPosition = cameraPos + new Vector3((touchPos.x - Input.mousePosition.x) * 0.01f, 0f, 0f);

                        if (Camera.main.transform.position.x < -8.4f + 1460 * ((float)Screen.width / Screen.height) * 0.005f)
                        {
                            Camera.main.transform.position = new Vector3(-8.4f + 1460 * ((float)Screen.width / Screen.height) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);
                        }
                        else if (Camera.main.transform.position.x > 8.4f - 1460 * ((float)Screen.width / Screen.height) * 0.005f)
                        {
                            Camera.main.transform.position = new Vector3(8.4f - 1460 * ((float)Screen.width / Screen.height) * 0.005f, Camera.main.transform.position.y, Camera.main.transform.position.z);
                        }
                    }
                }
                else if (Input.GetKeyUp(KeyCode.Mouse0))
                {
                    touchPos = Vector2.zero;
                }
            }
        }
    }

    /// <summary>
    /// Hook run once per entry, after the fade-in and optional title. The base version does
    /// nothing.
    /// </summary>
    protected virtual void EntranceAnim()
    {
    }

    /// <summary>
    /// The Animator is turned on before the trigger is set, as a disabled one drops it. Subclasses
    /// keep it disabled until an animation is wanted.
    /// </summary>
    public virtual void ExitAnim()
    {
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetTrigger("Exit");
    }

    /// <summary>
    /// Hook for opening the chapter's UI. The base version does nothing, and subclasses decide when
    /// to call it.
    /// </summary>
    public virtual void PopupUI()
    {
    }

    /// <summary>
    /// Disables panning before closing, so a drag cannot move the camera while the popup animates
    /// away. Panning resumes only when something sets bCameraMove again.
    /// </summary>
    public void CloseUI()
    {
        bCameraMove = false;

        _chapterUI.GetComponent<Popup>().Close();
    }

    /// <summary>
    /// Thin wrappers over SoundManager so subclasses and animation-driven calls use one key string
    /// per effect. The boolean passed to PlaySFX selects looping or one-shot.
    /// </summary>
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

    /// <summary>
    /// Loads GameManager's DestSceneName directly after a 0.5 second fade to opaque, skipping
    /// whatever this scene would otherwise play.
    /// </summary>
    public void SkipButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() =>
        {
            // These looping effects are stopped inside the fade callback, right before the load,
            // so they play until the screen is covered.
            StopSFX("Run");
            StopSFX("Foot");
            StopSFX("Gear");
            StopSFX("Lever");

            SceneManager.LoadScene(Singleton<GameManager>.Instance.DestSceneName);
        });
    }
}
