/*
 * Turns on-screen control pad presses into cursor moves on the tile board. It also handles the
 * magnifier, pen cancel, back and reset navigation, and the color fill that runs before the
 * success board. The direction and check/X buttons only set held flags. UpdateControlPadEvent
 * reads those flags and steps currentTouchIndexOnBoard, an (x column, y row) index into
 * tileTexture2D. In scroll mode the steps are clamped and locked to one axis. In normal mode they
 * wrap around and can fill cells while check or X is held. initialTouchIndexOnBoard is the anchor
 * both modes compare against or reset, and controlPadKeyDelay paces the repeats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Detail Management
/// </summary>
public partial class Ingame : UIManager
{
    private enum DragMode
    {
        None,
        FillTile,
        TileMove
    }

    /// <summary>
    /// Axis lock for scroll-mode stepping: None means the cursor sits on its start index, otherwise
    /// it records which way it first left, and only steps on that same axis are taken until it
    /// comes back.
    /// </summary>
    private enum MouseDirection
    {
        None,
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// Moves the pad and the check/X toggles to opposite sides: ControlPadPos 0 puts the pad at
    /// -horizontalCenterGap of canvas width and the toggles at +gap, any other value mirrors it.
    /// The shown y is bottomHeight × (Screen.height / Screen.width)² plus the banner height; e.g.
    /// bottomHeight 100 on 1080×1920 gives about 316 above the banner offset, and the hidden y is
    /// the same distance below it.
    /// </summary>
    private void ChangeControlPadPosition()
    {
        // 좌수 모드
        if (PlayerPrefs.GetInt("ControlPadPos") == 0)
        {
            // Killing first drops any unfinished slide from an earlier call without firing its
            // OnComplete, so a stale callback cannot snap the pad to the old side.
            controlPad.DOKill();
            controlPad.DOAnchorPosY(-bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 0.5f).OnComplete(() =>
            {
                // The sideways jump is made only once the pad has sunk to its hidden height, so
                // the switch is not seen.
                controlPad.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * -horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
            });

            // Killing the toggles' tween also cancels the pad rise chained to it by an earlier
            // call.
            checkAndXToggles.DOKill();
            checkAndXToggles.DOAnchorPosX(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * horizontalCenterGap, 0.5f).OnComplete(() =>
            {
                // The rise hangs off the toggles' 0.5 s slide, not the pad's own 0.5 s sink, so it
                // starts once the toggles have arrived.
                controlPad.DOAnchorPosY(bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 0.5f);
            });
        }
        // 우수 모드
        else
        {
            // Mirror of the branch above, with the signs of horizontalCenterGap swapped.
            controlPad.DOKill();
            controlPad.DOAnchorPosY(-bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 0.5f).OnComplete(() =>
            {
                controlPad.anchoredPosition = new Vector2(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * horizontalCenterGap, -bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y));
            });

            checkAndXToggles.DOKill();
            checkAndXToggles.DOAnchorPosX(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.x * -horizontalCenterGap, 0.5f).OnComplete(() =>
            {
                controlPad.DOAnchorPosY(bottomHeight * ((float)Screen.height / Screen.width) * ((float)Screen.height / Screen.width) + Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y), 0.5f);
            });
        }
    }

    /// <summary>
    /// Only one direction is served per call, in the priority left, right, up, down.
    /// controlPadKeyDelay counts down by Time.deltaTime. When it reaches zero a step fires and the
    /// delay reloads to 0.4 - 0.1 × ControlPadSpeed seconds: speed 0 gives 0.4 s, 3 gives 0.1 s,
    /// and 4 or more gives zero or less, so a step fires on every call.
    /// </summary>
    private void UpdateControlPadEvent()
    {
        // Scroll mode: steps clamp at the board edges and are locked to the axis in
        // mouseDirection, and the selection area is redrawn as a drag from
        // initialTouchIndexOnBoard.
        if (isScrollMode)
        {
            if (isLeftKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    // Horizontal steps count only while unlocked or already locked horizontally,
                    // and a refused step still uses up the delay. Example: start at x 3, Left
                    // moves to 2 and locks Left. Up is then ignored. Right returns to 3, which
                    // unlocks, and Up is taken again.
                    if (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                    {
                        // Clamped, not wrapped: at column 0 the index stays, but the lock check
                        // and selection update still run.
                        if (currentTouchIndexOnBoard[0] > 0)
                        {
                            currentTouchIndexOnBoard[0]--;
                        }

                        if (mouseDirection == MouseDirection.None)
                        {
                            // 현재 위치가 시작후 특정 좌표 X인지 판단
                            if (currentTouchIndexOnBoard[0] != initialTouchIndexOnBoard[0])
                            {
                                mouseDirection = MouseDirection.Left;
                            }
                        }
                        else
                        {
                            // Stepping back onto the start column frees the lock, so a Right step
                            // can undo a Left lock.
                            if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                            {
                                mouseDirection = MouseDirection.None;
                            }
                        }

                        SetSelectionAreaTransformOnHorizontalDrag();
                    }
                }
            }
            else if (isRightKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    if (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                    {
                        // width - 1 is the last valid column of tileTexture2D.
                        if (currentTouchIndexOnBoard[0] < tileTexture2D.width - 1)
                        {
                            currentTouchIndexOnBoard[0]++;
                        }

                        if (mouseDirection == MouseDirection.None)
                        {
                            // 현재 위치가 시작후 특정 좌표 X인지 판단
                            if (currentTouchIndexOnBoard[0] != initialTouchIndexOnBoard[0])
                            {
                                mouseDirection = MouseDirection.Right;
                            }
                        }
                        else
                        {
                            if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                            {
                                mouseDirection = MouseDirection.None;
                            }
                        }

                        SetSelectionAreaTransformOnHorizontalDrag();
                    }
                }
            }
            else if (isUpKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    if (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                    {
                        // Up raises the row index, so row 0 is the bottom row, as in texture
                        // coordinates.
                        if (currentTouchIndexOnBoard[1] < tileTexture2D.height - 1)
                        {
                            currentTouchIndexOnBoard[1]++;
                        }

                        if (mouseDirection == MouseDirection.None)
                        {
                            // 현재 위치가 시작후 특정 좌표 X인지 판단
                            if (currentTouchIndexOnBoard[1] != initialTouchIndexOnBoard[1])
                            {
                                mouseDirection = MouseDirection.Up;
                            }
                        }
                        else
                        {
                            if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                            {
                                mouseDirection = MouseDirection.None;
                            }
                        }

                        SetSelectionAreaTransformOnVerticalDrag();
                    }
                }
            }
            else if (isDownKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    if (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                    {
                        if (currentTouchIndexOnBoard[1] > 0)
                        {
                            currentTouchIndexOnBoard[1]--;
                        }

                        if (mouseDirection == MouseDirection.None)
                        {
                            // 현재 위치가 시작후 특정 좌표 X인지 판단
                            if (currentTouchIndexOnBoard[1] != initialTouchIndexOnBoard[1])
                            {
                                mouseDirection = MouseDirection.Down;
                            }
                        }
                        else
                        {
                            if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                            {
                                mouseDirection = MouseDirection.None;
                            }
                        }

                        SetSelectionAreaTransformOnVerticalDrag();
                    }
                }
            }
            else
            {
                // With no direction held the delay is zeroed, so the next press steps on its first
                // call instead of waiting out a leftover delay.
                controlPadKeyDelay = 0.0f;
            }
        }
        else
        {
            // Normal mode: each step moves one cell with wrap-around and moves the start index to
            // the new cell. While check or X is held it also fills that cell, so holding a
            // direction paints a line; check wins if both are held.
            if (isLeftKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    // Wraps: Left from column 0 goes to width - 1, e.g. 9 for width 10.
                    currentTouchIndexOnBoard[0] = currentTouchIndexOnBoard[0] == 0 ? tileTexture2D.width - 1 : currentTouchIndexOnBoard[0] - 1;
                    // A fresh array rather than a shared reference, so the start index stays put
                    // when currentTouchIndexOnBoard changes later.
                    initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };
                    SetSelectionAreaTransformOnKeyDown();

                    if (isCheckKeyPressed)
                    {
                        FillTileOnKeyUp(true);
                    }
                    else if (isXKeyPressed)
                    {
                        FillTileOnKeyUp(false);
                    }
                }
            }
            else if (isRightKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    // Modulo brings the last column back to 0: width 10, column 9 → 0.
                    currentTouchIndexOnBoard[0] = (currentTouchIndexOnBoard[0] + 1) % tileTexture2D.width;
                    initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };
                    SetSelectionAreaTransformOnKeyDown();

                    if (isCheckKeyPressed)
                    {
                        FillTileOnKeyUp(true);
                    }
                    else if (isXKeyPressed)
                    {
                        FillTileOnKeyUp(false);
                    }
                }
            }
            else if (isUpKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    currentTouchIndexOnBoard[1] = (currentTouchIndexOnBoard[1] + 1) % tileTexture2D.height;
                    initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };
                    SetSelectionAreaTransformOnKeyDown();

                    if (isCheckKeyPressed)
                    {
                        FillTileOnKeyUp(true);
                    }
                    else if (isXKeyPressed)
                    {
                        FillTileOnKeyUp(false);
                    }
                }
            }
            else if (isDownKeyPressed)
            {
                controlPadKeyDelay -= Time.deltaTime;
                if (controlPadKeyDelay <= 0.0f)
                {
                    controlPadKeyDelay = 0.4f - PlayerPrefs.GetInt("ControlPadSpeed") * 0.1f;

                    currentTouchIndexOnBoard[1] = currentTouchIndexOnBoard[1] == 0 ? tileTexture2D.height - 1 : currentTouchIndexOnBoard[1] - 1;
                    initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };
                    SetSelectionAreaTransformOnKeyDown();

                    if (isCheckKeyPressed)
                    {
                        FillTileOnKeyUp(true);
                    }
                    else if (isXKeyPressed)
                    {
                        FillTileOnKeyUp(false);
                    }
                }
            }
            else
            {
                controlPadKeyDelay = 0.0f;
            }
        }
    }

    /// <summary>
    /// Press and release pairs only set the held flags; every move happens in
    /// UpdateControlPadEvent.
    /// </summary>
    public void ControlPadLeftKey()
    {
        isLeftKeyPressed = true;
    }

    public void ReleaseControlPadLeftKey()
    {
        isLeftKeyPressed = false;
    }

    public void ControlPadRightKey()
    {
        isRightKeyPressed = true;
    }

    public void ReleaseControlPadRightKey()
    {
        isRightKeyPressed = false;
    }

    public void ControlPadUpKey()
    {
        isUpKeyPressed = true;
    }

    public void ReleaseControlPadUpKey()
    {
        isUpKeyPressed = false;
    }

    public void ControlPadDownKey()
    {
        isDownKeyPressed = true;
    }

    public void ReleaseControlPadDownKey()
    {
        isDownKeyPressed = false;
    }

    /// <summary>
    /// Fills the cursor cell once with the check value before switching the scroll pad toggle off.
    /// It then re-anchors the start index at the cursor, so the axis lock is measured from here.
    /// </summary>
    public void CheckKeyDown()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        FillTileOnKeyUp(true);
        scrollPadToggle.isOn = false;
        initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };
        SetSelectionAreaTransformOnKeyDown();
    }

    // 스크롤 패드 모드의 경우 바로 터치가 들어오지 않는 문제 때문에
    public void CheckKeyPressed()
    {
        if (!isScrollMode)
        {
            // While this flag is set, each normal-mode step in UpdateControlPadEvent also fills
            // the new cell with the check value.
            isCheckKeyPressed = true;
        }
    }

    public void ReleaseCheckKey()
    {
        isCheckKeyPressed = false;
    }

    /// <summary>
    /// Same sequence as CheckKeyDown, but it fills with the X value (false).
    /// </summary>
    public void XKeyPointerDown()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        FillTileOnKeyUp(false);
        scrollPadToggle.isOn = false;
        initialTouchIndexOnBoard = new int[] { currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] };
        SetSelectionAreaTransformOnKeyDown();
    }

    // 스크롤 패드 모드의 경우 바로 터치가 들어오지 않는 문제 때문에
    public void XKeyPressed()
    {
        if (!isScrollMode)
        {
            isXKeyPressed = true;
        }
    }

    public void ReleaseXKey()
    {
        isXKeyPressed = false;
    }

    /// <summary>
    /// Both magnifier touch flags are cleared first, in either direction, so a grab in progress
    /// does not carry over.
    /// </summary>
    private void MagnifyToggle(bool value)
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button");

        isTouchMagnifyGlass = false;
        isTouchMagnifyHandle = false;

        // Open
        if (value)
        {
            // PenCancel reads this key to decide whether to re-place the focus line.
            PlayerPrefs.SetInt("Magnifying", 1);

            // 돋보기 모드를 켜는 시점에 컨트롤 패드 모드라면 강제로 끔
            if (PlayerPrefs.GetInt("ControlPad") == 1)
            {
                controlPadToggle.isOn = false;
            }

            SetBoardTransform();
            CalculateTileSize();
            SetGridlineTransform();
            SetTagTransform();
            SetGuideNumberPos();

            magnifyCamera.gameObject.SetActive(true);
            magnifyCamera.transform.localScale = Vector3.zero;
            // Killing first stops a pending close tween, whose OnComplete would otherwise
            // deactivate the camera just after it reopens.
            magnifyCamera.transform.DOKill();
            magnifyCamera.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
            // The focus line starts on the board cell under the magnify glass.
            SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
        }
        // Close
        else
        {
            PlayerPrefs.SetInt("Magnifying", 0);
            ReleaseTouchProc();
            magnifyCamera.transform.DOKill();
            // The camera stays active until the shrink ends, then it is deactivated.
            magnifyCamera.transform.DOScale(0.0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                magnifyCamera.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Drops the current touch. If the magnifier is open, it also frees the glass and snaps the
    /// focus line back to the cell under it.
    /// </summary>
    public void PenCancel()
    {
        ReleaseTouchProc();

        if (PlayerPrefs.GetInt("Magnifying") == 1)
        {
            isTouchMagnifyGlass = false;
            SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
        }
    }

    private void SetHeartTransform()
    {
        // The anchor is 0.7 world units left of the board's right edge and 0.3 below its bottom.
        // It goes to screen space through the main camera and back through the UI camera, so the
        // heart sits at that board spot in UI space.
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(new Vector3(cornerMax.x - 0.7f, cornerMin.y - 0.3f));
        Vector2 worldPoint = uiCamera.ScreenToWorldPoint(screenPoint);
        heart.transform.position = worldPoint;
    }

    private void BackButton()
    {
        // Coming from Main, IsNormalBigClear is cleared if any division of this image is still
        // incomplete. When all are complete, or the list is empty, the flag is left as it was.
        if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
        {
            for (int i = 0; i < UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count; i++)
            {
                if (!UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[i])
                {
                    Singleton<GameManager>.Instance.IsNormalBigClear = false;
                    break;
                }
            }
        }

        // The previous name must be read before PrevSceneName is overwritten with the current
        // scene, or the load would target this scene.
        string previousSceneName = Singleton<GameManager>.Instance.PrevSceneName;
        Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        SceneManager.LoadScene(previousSceneName);
    }

    private void ResetButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        // A 1×1 grid keeps its progress under ImageKey alone, while larger grids use
        // ImageKey_GridIndex; e.g. key 12 with GridIndex 3 gives 12_3.
        if (imageInfo.gridByCellCount.Equals(Vector2.one))
        {
            if (PlayerPrefs.HasKey(Singleton<GameManager>.Instance.ImageKey.ToString()))
            {
                PlayerPrefs.DeleteKey(Singleton<GameManager>.Instance.ImageKey.ToString());
            }
        }
        else
        {
            if (PlayerPrefs.HasKey($"{Singleton<GameManager>.Instance.ImageKey}_{Singleton<GameManager>.Instance.GridIndex}"))
            {
                PlayerPrefs.DeleteKey($"{Singleton<GameManager>.Instance.ImageKey}_{Singleton<GameManager>.Instance.GridIndex}");
            }
        }

        // Reloading Ingame rebuilds the scene after the saved entry is gone.
        SceneManager.LoadScene("Ingame");
    }

    /// <summary>
    /// MapColor 0 runs the color fill first and shows the success board when it ends; any other
    /// value shows the board at once.
    /// </summary>
    private void OpenSuccessBoard()
    {
        // 연출 ON
        if (PlayerPrefs.GetInt("MapColor") == 0)
        {
            StartCoroutine(FillColor());
        }
        // 연출 OFF
        else
        {
            successBoard.SetActive(true);
        }
    }

    private IEnumerator FillColor()
    {
        // Rows run from the top (height - 1) down to 0, one row per frame through yield return
        // null, so the color sweeps downward.
        int row = tileTexture2D.height - 1;
        while (row >= 0)
        {
            for (int i = 0; i < tileTexture2D.width; i++)
            {
                // Cells with the blank alpha or the blank color are left as they are.
                if (tileTexture2D.GetPixel(i, row).a != imageInfo.blankAlphaValue)
                {
                    if (tileTexture2D.GetPixel(i, row) != imageInfo.blankColorValue)
                    {
                        // The first colorTileList entry whose first texture's center pixel equals
                        // the cell color wins. If none matches, the cell keeps its current pixels.
                        for (int j = 0; j < colorTileList.Count; j++)
                        {
                            if (colorTileList[j][0].GetPixel(colorTileList[j][0].width / 2, colorTileList[j][0].height / 2) == tileTexture2D.GetPixel(i, row))
                            {
                                // Int Random.Range excludes its upper bound, so any variant from 0
                                // to Count - 1 can be chosen. It is copied into the cell's
                                // pixelsPerTile square; with 8, cell (2,5) covers x 16–23 and y
                                // 40–47. Each variant must hold pixelsPerTile × pixelsPerTile
                                // pixels.
                                tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, row * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[j][UnityEngine.Random.Range(0, colorTileList[j].Count)].GetPixels());
                                break;
                            }
                        }
                    }
                }
            }

            // Apply runs once per row, uploading all of that row's writes together.
            tileRenderer.sprite.texture.Apply();
            row--;
            yield return null;
        }
        // The success board appears only after row 0 is filled.
        successBoard.SetActive(true);
    }

    private void OpenFailBoard()
    {
        failBoard.SetActive(true);
    }
}
