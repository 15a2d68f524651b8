/*
 * Applies the saved player preferences to the in-game UI and handles the option toggles that
 * change them. SetInteractable reads PlayerPrefs integers, lays out the control pad and the
 * check/X toggle group, starts the magnifier, sets each option toggle's isOn from its saved value,
 * and only then adds the listeners, so none of the handlers added here run for those first
 * assignments. Each handler plays the button sound, writes its PlayerPrefs key (1/0 for on/off, or
 * an index for speed and side), and then refreshes the board through other methods of this partial
 * class. The control pad handlers share isFillCheck, isScrollMode and the touch index arrays with
 * the board input code.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class Ingame : UIManager
{
    #region Option
    private void SetInteractable()
    {
        // With the control pad on, the pad and the check/X group are placed below their resting
        // height and then slide up into view.
        if (PlayerPrefs.GetInt("ControlPad") == 1)
        {
            controlPad.gameObject.SetActive(true);

            if (PlayerPrefs.GetInt("ControlPadPos") == 0)
            {
                // ControlPadPos 0 puts the pad at -horizontalCenterGap times the canvas width and
                // the check/X group at the mirrored +gap; 1 swaps them. The Y term is bottomHeight
                // times the squared height/width ratio, plus the banner height. For a 1080x1920
                // screen the ratio is about 1.78 and its square about 3.16, so a bottomHeight of
                // 100 starts the pad near -316 plus the banner height.
                controlPad.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * -horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
                checkAndXToggles.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
            }
            else
            {
                controlPad.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
                checkAndXToggles.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * -horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
            }

            // Tweens to the positive form of the same term over one second, so each element rises
            // by twice the bottomHeight part while the banner offset stays the same.
            controlPad.DOAnchorPosY(bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 1.0f);
            checkAndXToggles.DOAnchorPosY(bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 1.0f);

            // With the pad shown, the two toggles sit at ±65 inside their group; without it they
            // sit at ±100.
            checkToggle.GetComponent<RectTransform>().anchoredPosition = new Vector2(65.0f, checkToggle.GetComponent<RectTransform>().anchoredPosition.y);
            xToggle.GetComponent<RectTransform>().anchoredPosition = new Vector2(-65.0f, xToggle.GetComponent<RectTransform>().anchoredPosition.y);

            scrollPadToggle.gameObject.SetActive(true);
            scrollPadToggle.transform.localScale = Vector3.one;

            // Both toggles are forced on, made fully transparent, ignored by raycasts and
            // disabled, so taps don't switch them and ControlPadKey handles them instead. Their
            // listeners are added further down, so setting isOn here does not run CheckToggle or
            // XToggle.
            checkToggle.GetComponent<Image>().raycastTarget = false;
            checkToggle.graphic.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            checkToggle.isOn = true;
            checkToggle.GraphicUpdateComplete();
            checkToggle.enabled = false;
            checkToggle.GetComponent<ControlPadKey>().IsActivate = true;

            xToggle.GetComponent<Image>().raycastTarget = false;
            xToggle.graphic.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            xToggle.isOn = true;
            xToggle.GraphicUpdateComplete();
            xToggle.enabled = false;
            xToggle.GetComponent<ControlPadKey>().IsActivate = true;

            controlPadOption.localScale = Vector3.one;
            controlPadOption.gameObject.SetActive(true);

            // Indices outside 0..99 on either axis are reset to column 0 and the top row. For a
            // texture 15 tiles high, both arrays become {0, 14}.
            if (initialTouchIndexOnBoard[0] < 0 || initialTouchIndexOnBoard[0] >= 100 || initialTouchIndexOnBoard[1] < 0 || initialTouchIndexOnBoard[1] >= 100)
            {
                initialTouchIndexOnBoard = new int[] { 0, tileTexture2D.height - 1 };

                currentTouchIndexOnBoard = new int[] { 0, tileTexture2D.height - 1 };
            }

            // Positions the selection area from the touch indices, which must be valid by this
            // point.
            SetSelectionAreaTransformOnKeyDown();
        }
        else
        {
            // With the pad off, the pad, its option panel and the scroll pad are hidden, and the
            // check/X group is centred at x 0 before sliding up.
            controlPad.gameObject.SetActive(false);

            controlPadOption.gameObject.SetActive(false);

            scrollPadToggle.gameObject.SetActive(false);

            checkAndXToggles.anchoredPosition = new Vector2(0.0f, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
            checkAndXToggles.DOAnchorPosY(bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 1.0f);

            checkToggle.GetComponent<RectTransform>().anchoredPosition = new Vector2(100.0f, checkToggle.GetComponent<RectTransform>().anchoredPosition.y);
            checkToggle.GetComponent<ControlPadKey>().IsActivate = false;

            xToggle.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100.0f, xToggle.GetComponent<RectTransform>().anchoredPosition.y);
            xToggle.GetComponent<ControlPadKey>().IsActivate = false;
        }

        // The magnifier grows from zero scale with an OutBack ease over 0.5 s. DOKill first stops
        // any earlier tween on its transform so that tween cannot overwrite this scale.
        if (PlayerPrefs.GetInt("Magnifying") == 1)
        {
            magnifyCamera.gameObject.SetActive(true);

            magnifyCamera.transform.localScale = Vector3.zero;

            magnifyCamera.transform.DOKill();

            magnifyCamera.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);

            // Places the focus line on the board tile under the magnifying glass's current
            // position.
            SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
        }

        // The heart is shown only when LifeMode is exactly 1; a missing key reads as 0 and hides
        // it.
        heart.SetActive(PlayerPrefs.GetInt("LifeMode") == 1 ? true : false);

        bgmToggle.isOn = PlayerPrefs.GetInt("BGM") == 1 ? true : false;
        sfxToggle.isOn = PlayerPrefs.GetInt("SFX") == 1 ? true : false;
        autoCheckToggle.isOn = PlayerPrefs.GetInt("AutoCheck") == 1 ? true : false;
        autoFillToggle.isOn = PlayerPrefs.GetInt("AutoFill") == 1 ? true : false;
        mapColorToggle.isOn = PlayerPrefs.GetInt("MapColor") == 1 ? true : false;
        lifeToggle.isOn = PlayerPrefs.GetInt("LifeMode") == 1 ? true : false;

        controlPadToggle.isOn = PlayerPrefs.GetInt("ControlPad") == 1 ? true : false;
        // ControlPadSpeed 0, 1 and 2 select slow, normal and fast. Any other stored value leaves
        // all three toggles off.
        controlPadSlowSpeedToggle.isOn = PlayerPrefs.GetInt("ControlPadSpeed") == 0 ? true : false;
        controlPadNormalSpeedToggle.isOn = PlayerPrefs.GetInt("ControlPadSpeed") == 1 ? true : false;
        controlPadFastSpeedToggle.isOn = PlayerPrefs.GetInt("ControlPadSpeed") == 2 ? true : false;
        // ControlPadPos 0 selects the left toggle and 1 the right one. Any other value turns on
        // neither.
        controlPadLeftPosToggle.isOn = PlayerPrefs.GetInt("ControlPadPos") == 0 ? true : false;
        controlPadRightPosToggle.isOn = PlayerPrefs.GetInt("ControlPadPos") == 1 ? true : false;

        magnifyToggle.isOn = PlayerPrefs.GetInt("Magnifying") == 1 ? true : false;

        checkToggle.onValueChanged.AddListener(CheckToggle);
        xToggle.onValueChanged.AddListener(XToggle);

        scrollPadToggle.onValueChanged.AddListener(ScrollPadToggle);

        optionBackground.onClick.AddListener(OptionBackgroundButton);
        optionToggle.onValueChanged.AddListener(OptionToggle);
        bgmToggle.onValueChanged.AddListener(BGMToggle);
        sfxToggle.onValueChanged.AddListener(SFXToggle);
        autoCheckToggle.onValueChanged.AddListener(AutoCheckToggle);
        autoFillToggle.onValueChanged.AddListener(AutoFillToggle);
        mapColorToggle.onValueChanged.AddListener(MapColorToggle);
        lifeToggle.onValueChanged.AddListener(LifeToggle);

        controlPadToggle.onValueChanged.AddListener(ControlPadToggle);
        controlPadSlowSpeedToggle.onValueChanged.AddListener(FocusMoveSlowSpeedToggle);
        controlPadNormalSpeedToggle.onValueChanged.AddListener(FocusMoveNormalSpeedToggle);
        controlPadFastSpeedToggle.onValueChanged.AddListener(FocusMoveFastSpeedToggle);
        controlPadLeftPosToggle.onValueChanged.AddListener(LeftUIPositionToggle);
        controlPadRightPosToggle.onValueChanged.AddListener(RightUIPositionToggle);

        magnifyToggle.onValueChanged.AddListener(MagnifyToggle);

        backButton.onClick.AddListener(BackButton);
        resetButton.onClick.AddListener(ResetButton);

        // The option toggle scales up after a 0.5 s delay.
        optionToggle.transform.DOScale(1.0f, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack);

        heart.SetActive(PlayerPrefs.GetInt("LifeMode") == 1 ? true : false);
    }

    /// <summary>
    /// Acts only when the toggle turns on, so isFillCheck follows whichever of check or X was
    /// switched on last. Turning one off changes nothing.
    /// </summary>
    private void CheckToggle(bool value)
    {
        if (value)
        {
            Singleton<SoundManager>.Instance.PlaySFX("Button", false);

            isFillCheck = true;
        }
    }

    private void XToggle(bool value)
    {
        if (value)
        {
            Singleton<SoundManager>.Instance.PlaySFX("Button", false);

            isFillCheck = false;
        }
    }

    /// <summary>
    /// Switching scroll mode off ends the current touch and makes the current tile the new
    /// selection anchor.
    /// </summary>
    private void ScrollPadToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        isScrollMode = value;

        if (!value)
        {
            ReleaseTouchProc();

            // Copies the two values into a new array, so later changes to currentTouchIndexOnBoard
            // leave the anchor as it is.
            initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };

            SetSelectionAreaTransformOnKeyDown();
        }
    }

    /// <summary>
    /// Opening activates the options object before Popup.Open runs. Closing only calls Popup.Close.
    /// </summary>
    private void OptionToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        if (value)
        {
            options.SetActive(true);

            options.GetComponent<Popup>().Open();
        }
        else
        {
            options.GetComponent<Popup>().Close();
        }
    }

    /// <summary>
    /// Setting isOn to false fires onValueChanged, so OptionToggle(false) closes the popup. If the
    /// toggle is already off, no event fires.
    /// </summary>
    private void OptionBackgroundButton()
    {
        optionToggle.isOn = false;
    }

    private void BGMToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        Singleton<SoundManager>.Instance.SetBGMOnOff(value);
    }

    private void SFXToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        Singleton<SoundManager>.Instance.SetSFXOnOff(value);
    }

    /// <summary>
    /// The preference is written before CheckTiles runs. MapColorToggle uses the same order before
    /// ChangeTileColor.
    /// </summary>
    private void AutoCheckToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        PlayerPrefs.SetInt("AutoCheck", value ? 1 : 0);

        CheckTiles();
    }

    private void AutoFillToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        PlayerPrefs.SetInt("AutoFill", value ? 1 : 0);
    }

    private void MapColorToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        PlayerPrefs.SetInt("MapColor", value ? 1 : 0);

        ChangeTileColor();
    }

    /// <summary>
    /// Turning life mode on goes through every tile. A tile that is blank in the solution, by
    /// colour or by alpha, but is marked fill is painted with the fail texture, its tileChecker
    /// entry is set to 3, and one life is taken.
    /// </summary>
    private void LifeToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        PlayerPrefs.SetInt("LifeMode", value ? 1 : 0);

        if (value)
        {
            for (int x = 0; x < tileTexture2D.width; x++)
            {
                for (int y = 0; y < tileTexture2D.height; y++)
                {
                    if (tileTexture2D.GetPixel(x, y) == imageInfo.blankColorValue || (tileTexture2D.GetPixel(x, y).a == imageInfo.blankAlphaValue))
                    {
                        if (tileChecker[x, y] == (int)TileTag.fill)
                        {
                            // Tile (x, y) covers a square block of pixelsPerTile pixels. With 16
                            // pixels per tile, tile (2, 3) is the 16x16 block starting at pixel
                            // (32, 48).
                            tileRenderer.sprite.texture.SetPixels(x * pixelsPerTile, y * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels());

                            tileChecker[x, y] = 3;

                            life--;
                        }
                    }
                }
            }

            // Apply is called once after the loop, so all the SetPixels writes are uploaded to the
            // GPU together.
            tileRenderer.sprite.texture.Apply();

            CheckTiles();

            heart.SetActive(true);
        }
        else
        {
            heart.SetActive(false);
        }
    }

    /// <summary>
    /// Turning the pad on turns the magnifier off first; setting magnifyToggle.isOn fires its own
    /// handler. The board layout is then rebuilt in this order: board transform, tile size,
    /// gridlines, tags, guide numbers. The touch indices are checked and the pad animates in over
    /// 0.5 s.
    /// </summary>
    private void ControlPadToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        PlayerPrefs.SetInt("ControlPad", value ? 1 : 0);

        if (value)
        {
            PlayerPrefs.SetInt("ControlPad", 1);

            if (PlayerPrefs.GetInt("Magnifying") == 1)
            {
                magnifyToggle.isOn = false;
            }

            SetBoardTransform();

            CalculateTileSize();

            SetGridlineTransform();

            SetTagTransform();

            SetGuideNumberPos();

            // Same bounds check and reset as in SetInteractable: column 0 and the top row.
            if (initialTouchIndexOnBoard[0] < 0 || initialTouchIndexOnBoard[0] >= 100 || initialTouchIndexOnBoard[1] < 0 || initialTouchIndexOnBoard[1] >= 100)
            {
                initialTouchIndexOnBoard = new int[] { 0, tileTexture2D.height - 1 };

                currentTouchIndexOnBoard = new int[] { 0, tileTexture2D.height - 1 };
            }

            SetSelectionAreaTransformOnKeyDown();

            controlPad.gameObject.SetActive(true);

            if (PlayerPrefs.GetInt("ControlPadPos") == 0)
            {
                controlPad.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * -horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
                checkAndXToggles.DOAnchorPosX(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * horizontalCenterGap, 0.5f);
            }
            else
            {
                controlPad.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
                checkAndXToggles.DOAnchorPosX(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * -horizontalCenterGap, 0.5f);
            }

            checkToggle.GetComponent<RectTransform>().DOAnchorPosX(65.0f, 0.5f);
            xToggle.GetComponent<RectTransform>().DOAnchorPosX(-65.0f, 0.5f);

            scrollPadToggle.gameObject.SetActive(true);
            // The scroll pad starts at zero scale and grows to full size. DOKill stops a shrink
            // that is still running from an earlier switch-off.
            scrollPadToggle.transform.localScale = Vector3.zero;

            scrollPadToggle.transform.DOKill();

            scrollPadToggle.transform.DOScale(1.0f, 0.5f);

            controlPad.DOAnchorPosY(bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 0.5f);

            controlPadOption.gameObject.SetActive(true);
            // The option panel's scale is set to zero before Popup.Open.
            controlPadOption.localScale = Vector3.zero;
            controlPadOption.GetComponent<Popup>().Open();

            // Forcing both toggles on fires CheckToggle or XToggle, so the chosen fill mode is kept
            // and restored after them.
            bool fillCheck = isFillCheck;

            checkToggle.GetComponent<Image>().raycastTarget = false;
            checkToggle.isOn = true;
            checkToggle.GraphicUpdateComplete();
            checkToggle.graphic.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            checkToggle.enabled = false;
            checkToggle.GetComponent<ControlPadKey>().IsActivate = true;

            xToggle.GetComponent<Image>().raycastTarget = false;
            xToggle.isOn = true;
            xToggle.GraphicUpdateComplete();
            xToggle.graphic.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            xToggle.enabled = false;
            xToggle.GetComponent<ControlPadKey>().IsActivate = true;

            isFillCheck = fillCheck;
        }
        else
        {
            // Turning the pad off ends any active touch. It switches the scroll pad off, which
            // fires ScrollPadToggle(false) if it was on. The pad then slides down to the negative
            // Y offset.
            PlayerPrefs.SetInt("ControlPad", 0);

            ReleaseTouchProc();

            scrollPadToggle.isOn = false;

            scrollPadToggle.transform.DOKill();

            // The scroll pad is deactivated only in OnComplete, after the shrink has finished.
            scrollPadToggle.transform.DOScale(0.0f, 0.5f).OnComplete(() =>
            {
                scrollPadToggle.gameObject.SetActive(false);
            });

            controlPad.DOAnchorPosY(-bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 0.5f);

            checkToggle.GetComponent<RectTransform>().DOAnchorPosX(100.0f, 0.5f);
            xToggle.GetComponent<RectTransform>().DOAnchorPosX(-100.0f, 0.5f);

            checkAndXToggles.DOAnchorPosX(0.0f, 0.5f);

            controlPadOption.GetComponent<Popup>().Close();

            // Both toggles become tappable, visible and enabled again. The graphic's tweens are
            // killed before the colour is set to white, so a running colour tween cannot change it
            // back.
            checkToggle.GetComponent<Image>().raycastTarget = true;
            checkToggle.GetComponent<ControlPadKey>().IsActivate = false;
            checkToggle.graphic.DOKill();
            checkToggle.graphic.color = Color.white;
            checkToggle.enabled = true;

            xToggle.GetComponent<Image>().raycastTarget = true;
            xToggle.GetComponent<ControlPadKey>().IsActivate = false;
            xToggle.graphic.DOKill();
            xToggle.graphic.color = Color.white;
            xToggle.enabled = true;

            // Both toggles are on at this point, so only the one being switched off fires an
            // event. XToggle(false) and CheckToggle(false) both do nothing, so isFillCheck keeps
            // its value.
            if (isFillCheck)
            {
                checkToggle.isOn = true;
                xToggle.isOn = false;
            }
            else
            {
                checkToggle.isOn = false;
                xToggle.isOn = true;
            }
        }
    }

    /// <summary>
    /// The three speed handlers act only when their toggle turns on. A toggle switched off while
    /// another one turns on does not overwrite the saved speed.
    /// </summary>
    private void FocusMoveSlowSpeedToggle(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("ControlPadSpeed", 0);

            Singleton<SoundManager>.Instance.PlaySFX("Button", false);
        }
    }

    private void FocusMoveNormalSpeedToggle(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("ControlPadSpeed", 1);

            Singleton<SoundManager>.Instance.PlaySFX("Button", false);
        }
    }

    private void FocusMoveFastSpeedToggle(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("ControlPadSpeed", 2);

            Singleton<SoundManager>.Instance.PlaySFX("Button", false);
        }
    }

    /// <summary>
    /// The pad moves only when the saved side actually changes, so selecting the current side again
    /// does nothing. The preference is written before ChangeControlPadPosition runs.
    /// </summary>
    private void LeftUIPositionToggle(bool value)
    {
        if (value)
        {
            Singleton<SoundManager>.Instance.PlaySFX("Button", false);

            if (PlayerPrefs.GetInt("ControlPadPos") == 1)
            {
                PlayerPrefs.SetInt("ControlPadPos", 0);

                ChangeControlPadPosition();
            }
        }
    }

    /// <summary>
    /// Mirror of the left handler: the pad moves only when the saved side was 0.
    /// </summary>
    private void RightUIPositionToggle(bool value)
    {
        if (value)
        {
            Singleton<SoundManager>.Instance.PlaySFX("Button", false);

            if (PlayerPrefs.GetInt("ControlPadPos") == 0)
            {
                PlayerPrefs.SetInt("ControlPadPos", 1);

                ChangeControlPadPosition();
            }
        }
    }
    #endregion
}
