/*
 * Shows a 5-by-5 tile board for the picture chosen by GameManager.Instance.ImageKey, together with
 * its story text and progress count. OnEnable rebuilds the board from the saved map data each time
 * the popup opens: locked tiles get placeholder sprites, completed tiles get their slice of the
 * picture, and tiles or pictures finished since the last visit (listed in
 * GameManager.Instance.ClearKeys) play a reveal effect. Once a picture is cleared, its
 * illustration prefab is spawned under _illust and SwapButton fades between the tile board and
 * that illustration. Clicking a tile records the choice on GameManager and loads the Ingame scene.
 * Closing waits 0.3 s, then leads to the ending scene, a chapter exit animation, or the chapter
 * UI.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BigMapPopup : Popup
{
    [Header("")]
    [SerializeField]
    private Text _progressText = null;

    /// <summary>
    /// Indexed by picture size: element 0 for size 10, 1 for size 15, 2 for size 20, as chosen at
    /// the end of OnEnable.
    /// </summary>
    [SerializeField]
    private Sprite[] _sizeTextSprites = null;

    [SerializeField]
    private Image _sizeTextImage = null;

    /// <summary>
    /// Parent of the tile buttons. Child i is cell i of the 5-by-5 grid, counted left to right and
    /// then top to bottom, and each child needs both an Image and a Button.
    /// </summary>
    [SerializeField]
    private Transform _tiles = null;

    [SerializeField]
    private GameObject _tileBackImage = null;

    /// <summary>
    /// Placeholder sprites for tiles not yet completed: element 1 when a PlayerPrefs key
    /// "{ImageKey}_{index}" exists for the tile, element 0 otherwise.
    /// </summary>
    [SerializeField]
    private Sprite[] tileSprites = null;

    [SerializeField]
    private Text _storyTitleText = null;

    [SerializeField]
    private Text _storyText = null;

    [SerializeField]
    private Button _swapButton = null;

    [SerializeField]
    private Transform _illust = null;

    [SerializeField]
    private GameObject _tileEffectPrefab = null;

    [SerializeField]
    private GameObject _getIllustEffectPrefab = null;

    [SerializeField]
    private Chapter _chapter = null;

    [SerializeField]
    private Image _fadeImage = null;

    /// <summary>
    /// Element 0 and element 1 are swapped in Start for the Chapter1 intro case.
    /// </summary>
    [SerializeField]
    private Image[] _fingerImage = null;

    /// <summary>
    /// Illustration instance created in OnEnable only when the picture is cleared, and destroyed in
    /// OnDisable. SwapButton relies on it being present.
    /// </summary>
    GameObject mIllust = null;

    /// <summary>
    /// The listener is added once here, not in OnEnable, so repeated opening of the popup does not
    /// stack duplicate SwapButton calls.
    /// </summary>
    void Start()
    {
        _swapButton.onClick.AddListener(SwapButton);

        // Intro hint: in Chapter1, while map 10001 is not cleared and the "Intro" pref is 2, the
        // second finger image replaces the first.
        if (SceneManager.GetActiveScene().name.Equals("Chapter1") && !UserDatabase.userData.mapData[10001].bClear && PlayerPrefs.GetInt("Intro") == 2)
        {
            _fingerImage[0].gameObject.SetActive(false);
            _fingerImage[1].gameObject.SetActive(true);
            
            // Kill any running tween first, then start from fully transparent, so the endless yoyo
            // pulses between alpha 0 and 1 every second.
            _fingerImage[1].DOKill();
            _fingerImage[1].color = new Color(1, 1, 1, 0);
            _fingerImage[1].DOFade(1, 1).SetLoops(-1, LoopType.Yoyo);
        }
    }

    void OnEnable()
    {
        // Runs on every activation, so all board state below is reset from saved data rather than
        // carried over from the last time the popup was shown.
        _chapter._optionToggle.isOn = false;

        var imageInfo = ImageInfoManager.Instance.bigImageInfoContainer[GameManager.Instance.ImageKey];
        var mapData = UserDatabase.userData.mapData[GameManager.Instance.ImageKey];
        var completeAmount = 0;

        // Both the board and its backing are turned back on, because SwapButton or the clear
        // animation may have hidden them last time.
        _tiles.gameObject.SetActive(true);
        _tileBackImage.SetActive(true);

        // Cleared picture: each of the seven listed keys unlocks its own achievement, and the
        // board is shown complete (25 of 25).
        if (UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            if (GameManager.Instance.ImageKey.Equals(10001)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
            else if (GameManager.Instance.ImageKey.Equals(10004)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
            else if (GameManager.Instance.ImageKey.Equals(10008)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_3");
            else if (GameManager.Instance.ImageKey.Equals(20003)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_4");
            else if (GameManager.Instance.ImageKey.Equals(20006)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_5");
            else if (GameManager.Instance.ImageKey.Equals(30002)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_6");
            else if (GameManager.Instance.ImageKey.Equals(30004)) SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_7");

            completeAmount = 25;
            // The prefab is loaded from Resources by the numeric key, for example "Prefab/10004".
            mIllust = Instantiate(Resources.Load<GameObject>(string.Format("Prefab/{0}", GameManager.Instance.ImageKey)), _illust);
            _swapButton.gameObject.SetActive(true);

            // ClearKeys holds the plain key string only for a picture cleared since the last
            // visit. It is emptied here, so the full reveal plays once and later visits take the
            // else branch.
            if (GameManager.Instance.ClearKeys.Contains(GameManager.Instance.ImageKey.ToString()))
            {
                SoundManager.Instance.PlaySFX("GetIllust");
                GameManager.Instance.ClearKeys.Clear();

                for (int i = 0; i < mapData.completeDivision.Count; i++)
                {
                    var tileButton = _tiles.GetChild(i);

                    tileButton.GetComponent<Image>().DOKill();
                    tileButton.GetComponent<Image>().color = Color.white;

                    Texture2D orgTex = new Texture2D(imageInfo.size, imageInfo.size, TextureFormat.RGBA32, false);
                    // Cuts out cell i from the source texture. Texture y starts at the bottom, so
                    // the row is flipped with 4 - i / 5. Example: size 10, i = 7 gives column 2
                    // and row 1 from the top, reading pixels at x = 20, y = 30.
                    orgTex.SetPixels(imageInfo.sprite.texture.GetPixels((i % 5) * imageInfo.size, ((4 - (i / 5))) * imageInfo.size, imageInfo.size, imageInfo.size));
                    orgTex.filterMode = FilterMode.Point;
                    orgTex.Apply();

                    tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                    // The handler reads the sibling index when clicked instead of capturing i. A
                    // C# for variable is shared by all iterations, so a captured i would hold its
                    // final value in every tile's handler.
                    tileButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                    });
                    tileButton.GetComponent<Image>().sprite = Sprite.Create(orgTex, new Rect(0, 0, imageInfo.size, imageInfo.size), new Vector2(0.5f, 0.5f));
                    tileButton.GetComponent<Image>().raycastTarget = false;
                    // Tiles are made click-through and fade away after 1 s, uncovering the
                    // illustration spawned beneath them.
                    tileButton.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(1);
                }

                var getIllustEffect = Instantiate(_getIllustEffectPrefab, _boards[0]);
                getIllustEffect.transform.localPosition = _tiles.localPosition;
                getIllustEffect.GetComponent<Image>().color = new Color(1, 1, 1, 0);

                // Effect sequence: fade in at 0.5 s, then hide the backing, fade out, and only
                // then hide the tiles, bring back the swap button and start the illustration's
                // "IsStart" animation.
                getIllustEffect.GetComponent<Image>().DOFade(1, 0.5f).SetDelay(0.5f).OnComplete(() =>
                {
                    _tileBackImage.gameObject.SetActive(false);

                    getIllustEffect.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(() =>
                      {
                          _tiles.gameObject.SetActive(false);
                          _swapButton.gameObject.SetActive(true);
                          mIllust.GetComponent<Animator>().SetBool("IsStart", true);
                          Destroy(getIllustEffect);
                      });
                });

                _storyTitleText.text = string.Empty;
                _storyText.text = string.Empty;

                // Typewriter reveal timed by length: 0.2 s per character for the title and 0.05 s
                // per character for the story. A 10-character title takes 2 s, each after a 0.5 s
                // delay.
                _storyTitleText.DOText(imageInfo.name[ImageInfoManager.Instance.language], imageInfo.name[ImageInfoManager.Instance.language].Length * 0.2f, true)
                    .SetDelay(0.5f)
                    .SetEase(Ease.Linear);

                _storyText.DOText(imageInfo.contents[ImageInfoManager.Instance.language], imageInfo.contents[ImageInfoManager.Instance.language].Length * 0.05f, true)
                    .SetDelay(0.5f)
                    .SetEase(Ease.Linear);
            }
            else
            {
                // Picture cleared on an earlier visit: the tiles are rebuilt with their slices and
                // the text is set at once. SwapButton then fades the still-active board away,
                // which also plays the button sound.
                for (int i = 0; i < mapData.completeDivision.Count; i++)
                {
                    var tileButton = _tiles.GetChild(i);

                    tileButton.GetComponent<Image>().raycastTarget = false;

                    tileButton.GetComponent<Image>().DOKill();
                    tileButton.GetComponent<Image>().color = Color.white;

                    Texture2D orgTex = new Texture2D(imageInfo.size, imageInfo.size, TextureFormat.RGBA32, false);
                    orgTex.SetPixels(imageInfo.sprite.texture.GetPixels((i % 5) * imageInfo.size, ((4 - (i / 5))) * imageInfo.size, imageInfo.size, imageInfo.size));
                    orgTex.filterMode = FilterMode.Point;
                    orgTex.Apply();

                    tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                    tileButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                    });
                    tileButton.GetComponent<Image>().sprite = Sprite.Create(orgTex, new Rect(0, 0, imageInfo.size, imageInfo.size), new Vector2(0.5f, 0.5f));
                }

                _storyTitleText.text = imageInfo.name[ImageInfoManager.Instance.language];
                _storyText.text = imageInfo.contents[ImageInfoManager.Instance.language];

                SwapButton();
            }

            // The ending flag is only ever raised here, when every key in bigImageInfoContainer
            // has a cleared map. It is saved at once so PostProcessOnClose can act on it.
            if (!UserDatabase.userData.bEnding)
            {
                var enumerator = ImageInfoManager.Instance.bigImageInfoContainer.GetEnumerator();
                var bEnding = true;

                while (enumerator.MoveNext())
                {
                    if (!UserDatabase.userData.mapData[enumerator.Current.Key].bClear)
                    {
                        bEnding = false;
                    }
                }
                if (bEnding)
                {
                    UserDatabase.userData.bEnding = true;
                    UserDatabase.SaveUserData();
                }
            }
        }
        else
        {
            // Unfinished picture: there is no illustration, so the swap button stays hidden.
            // delayTime staggers the reveal of newly completed tiles.
            _swapButton.gameObject.SetActive(false);

            var delayTime = 0f;
            for (int i = 0; i < mapData.completeDivision.Count; i++)
            {
                var tileButton = _tiles.GetChild(i);

                // Every tile is reset to clickable and opaque first, since an earlier visit or
                // SwapButton may have changed these settings.
                tileButton.GetComponent<Image>().raycastTarget = true;
                tileButton.GetComponent<Button>().interactable = true;
                tileButton.GetComponent<Image>().color = Color.white;

                if (mapData.completeDivision[i])
                {
                    completeAmount++;
                    tileButton.GetComponent<Button>().interactable = true;

                    // While map 10001 is unfinished, only tiles 11, 12 and 13 get images and click
                    // handlers. Any other completed tile there is made non-interactable.
                    if (GameManager.Instance.ImageKey.Equals(10001) && !mapData.bClear)
                    {
                        if (i.Equals(11) || i.Equals(12) || i.Equals(13))
                        {
                            Texture2D orgTex = new Texture2D(imageInfo.size, imageInfo.size, TextureFormat.RGBA32, false);
                            orgTex.SetPixels(imageInfo.sprite.texture.GetPixels((i % 5) * imageInfo.size, ((4 - (i / 5))) * imageInfo.size, imageInfo.size, imageInfo.size));
                            orgTex.filterMode = FilterMode.Point;
                            orgTex.Apply();

                            tileButton.GetComponent<Image>().sprite = Sprite.Create(orgTex, new Rect(0, 0, imageInfo.size, imageInfo.size), new Vector2(0.5f, 0.5f));

                            tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                            tileButton.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                            });

                            // A "{ImageKey}_{i}" entry marks a tile completed since the last
                            // visit. Removing it makes the reveal effect play only once.
                            if (GameManager.Instance.ClearKeys.Contains(string.Format("{0}_{1}", GameManager.Instance.ImageKey, i)))
                            {
                                GameManager.Instance.ClearKeys.Remove(string.Format("{0}_{1}", GameManager.Instance.ImageKey, i));

                                tileButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                                // Each newly completed tile starts 0.1 s after the previous one.
                                // Three new tiles fade in at 0.5, 0.6 and 0.7 s.
                                tileButton.GetComponent<Image>().DOFade(1, 0.5f).SetDelay(delayTime + 0.5f);

                                var tileEffect = Instantiate(_tileEffectPrefab, _boards[0]);
                                // The effect is parented to the first entry of _boards, so its
                                // position is the tile's offset added to the board's position.
                                tileEffect.transform.localPosition = _tiles.localPosition + tileButton.localPosition;

                                tileEffect.GetComponent<Image>().DOFade(1, 0.5f).SetDelay(delayTime + 0.5f);
                                tileEffect.transform.DORotateQuaternion(Quaternion.identity, 0.5f).SetDelay(delayTime + 0.5f);
                                tileEffect.transform.DOScale(1f, 0.5f).SetDelay(delayTime + 0.5f).OnComplete(() =>
                                {
                                    Destroy(tileEffect);
                                });

                                delayTime += 0.1f;
                            }
                        }
                        else
                        {
                            tileButton.GetComponent<Button>().interactable = false;
                        }
                    }
                    else
                    {
                        // Same slice, handler and reveal steps as the 10001 case above, for every
                        // completed tile of other pictures.
                        Texture2D orgTex = new Texture2D(imageInfo.size, imageInfo.size, TextureFormat.RGBA32, false);
                        orgTex.SetPixels(imageInfo.sprite.texture.GetPixels((i % 5) * imageInfo.size, ((4 - (i / 5))) * imageInfo.size, imageInfo.size, imageInfo.size));
                        orgTex.filterMode = FilterMode.Point;
                        orgTex.Apply();

                        tileButton.GetComponent<Image>().sprite = Sprite.Create(orgTex, new Rect(0, 0, imageInfo.size, imageInfo.size), new Vector2(0.5f, 0.5f));

                        tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                        tileButton.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                        });

                        if (GameManager.Instance.ClearKeys.Contains(string.Format("{0}_{1}", GameManager.Instance.ImageKey, i)))
                        {
                            GameManager.Instance.ClearKeys.Remove(string.Format("{0}_{1}", GameManager.Instance.ImageKey, i));

                            tileButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            tileButton.GetComponent<Image>().DOFade(1, 0.5f).SetDelay(delayTime + 0.5f);

                            var tileEffect = Instantiate(_tileEffectPrefab, _boards[0]);
                            tileEffect.transform.localPosition = _tiles.localPosition + tileButton.localPosition;

                            tileEffect.GetComponent<Image>().DOFade(1, 0.5f).SetDelay(delayTime + 0.5f);
                            tileEffect.transform.DORotateQuaternion(Quaternion.identity, 0.5f).SetDelay(delayTime + 0.5f);
                            tileEffect.transform.DOScale(1f, 0.5f).SetDelay(delayTime + 0.5f).OnComplete(() =>
                            {
                                Destroy(tileEffect);
                            });

                            delayTime += 0.1f;
                        }
                    }
                }
                else if (PlayerPrefs.HasKey(string.Format("{0}_{1}", GameManager.Instance.ImageKey, tileButton.GetSiblingIndex())))
                {
                    if (GameManager.Instance.ImageKey.Equals(10001) && !mapData.bClear)
                    {
                        if (i.Equals(11) || i.Equals(12) || i.Equals(13))
                        {
                            tileButton.GetComponent<Image>().sprite = tileSprites[1];

                            tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                            tileButton.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                            });
                        }
                    }
                    else
                    {
                        tileButton.GetComponent<Image>().sprite = tileSprites[1];

                        tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                        tileButton.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                        });
                    }
                }
                else
                {
                    if (GameManager.Instance.ImageKey.Equals(10001) && !mapData.bClear)
                    {
                        if (i.Equals(11) || i.Equals(12) || i.Equals(13))
                        {
                            tileButton.GetComponent<Image>().sprite = tileSprites[0];

                            tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                            tileButton.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                            });
                        }
                    }
                    else
                    {
                        tileButton.GetComponent<Image>().sprite = tileSprites[0];

                        tileButton.GetComponent<Button>().onClick.RemoveAllListeners();
                        tileButton.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            TileButton(tileButton.GetSiblingIndex(), imageInfo.size);
                        });
                    }
                }
            }

            // The title stays hidden until the picture is cleared.
            _storyTitleText.text = "???";
            _storyText.text = string.Empty;
        }

        // For unfinished map 10001 the count is shown out of 3 by subtracting 22 from the
        // completed tiles. For example, 23 completed tiles displays "1 / 3".
        if (GameManager.Instance.ImageKey.Equals(10001))
        {
            if (mapData.bClear)
            {
                _progressText.text = string.Format("{0} / 25", completeAmount);
            }
            else
            {
                _progressText.text = string.Format("{0} / 3", completeAmount - 22);
            }
        }
        else
        {
            _progressText.text = string.Format("{0} / 25", completeAmount);
        }

        // Sizes other than 10, 15 or 20 leave whichever sprite was set before. SetNativeSize then
        // resizes the image to that sprite.
        if (imageInfo.size == 10) _sizeTextImage.sprite = _sizeTextSprites[0];
        else if (imageInfo.size == 15) _sizeTextImage.sprite = _sizeTextSprites[1];
        else if (imageInfo.size == 20) _sizeTextImage.sprite = _sizeTextSprites[2];
        _sizeTextImage.SetNativeSize();
    }
    
    private void Update()
    {
        // The Escape key (the Android back button) closes the popup the same way as the close
        // button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseButton();
        }
    }

    private void OnDisable()
    {
        // Removing the instance here keeps the next OnEnable from stacking a second illustration
        // under _illust.
        if (mIllust)
        {
            Destroy(mIllust);
        }
    }

    /// <summary>
    /// Hands the chosen cell to the Ingame scene through GameManager: the grid index, the scene to
    /// return to, and the picture size as a string in Category.
    /// </summary>
    private void TileButton(int index, int imageSize)
    {
        SoundManager.Instance.PlaySFX("Button");

        GameManager.Instance.GridIndex = index;
        GameManager.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
        GameManager.Instance.Category = imageSize.ToString();

        SceneManager.LoadScene("Ingame");
    }

    /// <summary>
    /// The swap button is hidden while the fade runs and comes back only in the last tile's
    /// OnComplete, so presses during the animation are ignored. Requires mIllust, which exists only
    /// for cleared pictures.
    /// </summary>
    private void SwapButton()
    {
        _swapButton.gameObject.SetActive(false);
        SoundManager.Instance.PlaySFX("Button");

        if (_tiles.gameObject.activeSelf)
        {
            _tileBackImage.SetActive(false);

            for (int i = 0; i < _tiles.childCount; i++)
            {
                // Tiles stop catching clicks before fading, so a half-faded board cannot start a
                // level.
                _tiles.GetChild(i).GetComponent<Image>().raycastTarget = false;

                // Tiles fade with a 0.01 s stagger per index. With 25 tiles, the last starts at
                // 0.24 s and ends at 0.74 s, so only its completion callback hides the board and
                // starts the illustration.
                if (i == _tiles.childCount - 1)
                {
                    _tiles.GetChild(i).GetComponent<Image>().DOFade(0, 0.5f).SetDelay(0.01f * i).OnComplete(() =>
                     {
                         _tiles.gameObject.SetActive(false);
                         _swapButton.gameObject.SetActive(true);
                         mIllust.GetComponent<Animator>().SetBool("IsStart", true);
                     });
                }
                else
                {
                    _tiles.GetChild(i).GetComponent<Image>().DOFade(0, 0.5f).SetDelay(0.01f * i);
                }
            }
        }
        else
        {
            // Reverse direction: the board comes back over the illustration, whose animation is
            // stopped, and the tiles fade back in with the same stagger.
            _tiles.gameObject.SetActive(true);
            mIllust.GetComponent<Animator>().SetBool("IsStart", false);
            _tileBackImage.SetActive(true);

            for (int i = 0; i < _tiles.childCount; i++)
            {
                _tiles.GetChild(i).GetComponent<Image>().raycastTarget = true;

                if (i == _tiles.childCount - 1)
                {
                    _tiles.GetChild(i).GetComponent<Image>().DOFade(1, 0.5f).SetDelay(0.01f * i).OnComplete(() =>
                    {
                        _swapButton.gameObject.SetActive(true);
                    });
                }
                else
                {
                    _tiles.GetChild(i).GetComponent<Image>().DOFade(1, 0.5f).SetDelay(0.01f * i);
                }
            }
        }
    }
    
    public void CloseButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        // The follow-up runs 0.3 s after Close through Invoke by method name, so renaming
        // PostProcessOnClose breaks it without a compile error.
        Close();
        Invoke("PostProcessOnClose", 0.3f);
    }

    private void PostProcessOnClose()
    {
        // The ending takes priority over chapter animations. The "Ending" pref is set just before
        // loading the scene, so the ending is shown once.
        if (UserDatabase.userData.bEnding && !PlayerPrefs.HasKey("Ending"))
        {
            // Fades a full-screen image from transparent to opaque over 0.5 s before switching
            // scenes.
            _fadeImage.color = new Color(1, 1, 1, 0);
            _fadeImage.gameObject.SetActive(true);

            _fadeImage.DOFade(1, 0.5f).OnComplete(() =>
            {
                PlayerPrefs.SetInt("Ending", 0);

                SceneManager.LoadScene("Ending");
            });
        }
        else if (GameManager.Instance.ImageKey.Equals(10001) && UserDatabase.userData.chapterClearAnimList[0] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[0] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else if (GameManager.Instance.ImageKey.Equals(10004) && UserDatabase.userData.chapterClearAnimList[1] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[1] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else if (GameManager.Instance.ImageKey.Equals(10008) && UserDatabase.userData.chapterClearAnimList[2] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[2] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else if (GameManager.Instance.ImageKey.Equals(20003) && UserDatabase.userData.chapterClearAnimList[3] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[3] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else if (GameManager.Instance.ImageKey.Equals(20006) && UserDatabase.userData.chapterClearAnimList[4] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[4] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else if (GameManager.Instance.ImageKey.Equals(30002) && UserDatabase.userData.chapterClearAnimList[5] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[5] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else if (GameManager.Instance.ImageKey.Equals(30004) && UserDatabase.userData.chapterClearAnimList[6] && UserDatabase.userData.mapData[GameManager.Instance.ImageKey].bClear)
        {
            UserDatabase.userData.chapterClearAnimList[6] = false;
            UserDatabase.SaveUserData();

            _chapter.ExitAnim();
        }
        else
        {
            // No ending or pending chapter animation applies, so control returns to the chapter's
            // normal UI.
            _chapter.PopupUI();
        }
    }
}
