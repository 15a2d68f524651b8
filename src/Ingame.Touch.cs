/*
 * Routes pointer input for the tile board, for both mouse (when Input.touchCount is 0) and touch,
 * through three single-pointer schemes chosen by the PlayerPrefs ints "ControlPad" and
 * "Magnifying". Two fingers zoom the board instead. In the default scheme a press can fill tiles
 * by dragging or pan the board. A press-hold-release gesture spans several calls through shared
 * fields: a press records initialTouchIndexOnBoard and currentTouchIndexOnBoard, a hold advances
 * dragMode and mouseDirection and redraws the selection through the SetSelectionAreaTransform
 * helpers, and a release commits with FillTileOnKeyUp and then calls ReleaseTouchProc. Whenever
 * the board moves, ClampBoard runs first, then the gridline, guide number and tag placement calls,
 * so they see the final transform.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Ingame : UIManager
{
    /// <summary>
    /// Branch order matters. Two or more touches always go to pinch handling. Otherwise ControlPad
    /// == 1 wins over Magnifying == 1, and the default scheme runs only when both are off. Inside
    /// each scheme, mouse input is read only when no touch exists, so a touch device never runs the
    /// mouse branches.
    /// </summary>
    private void TouchProc()
    {
        // Only touches 0 and 1 are read. Any further fingers are ignored for the distance and
        // anchor math.
        if(Input.touchCount > 1)
        {
            // The pinch is dropped entirely if either finger is over a UI element or control pad
            // mode is on. In that case ReleaseTouchProc is not called and initTouchDist is not
            // refreshed this frame.
            if(!EventSystem.current.IsPointerOverGameObject(0) && 
               !EventSystem.current.IsPointerOverGameObject(1) &&
               PlayerPrefs.GetInt("ControlPad") == 0)
            {
                // initTouchDist is 0 on the first frame of a pinch (reset in the single-pointer
                // branch below), so zooming starts on the second frame. A step only happens when
                // the finger spread changes by more than scaleThreadHold since the previous frame.
                // The Magnifying setting disables zoom altogether.
                if(PlayerPrefs.GetInt("Magnifying") == 0 && 
                   initTouchDist != 0 && 
                   Mathf.Abs(Vector2.Distance(Input.touches[0].position, Input.touches[1].position) - initTouchDist) > scaleThreadHold)
                {
                    if(_zoomTuto.activeSelf && _zoomTuto.GetComponent<Animator>().GetInteger("Step") == 0)
                    {
                        _zoomTuto.GetComponent<OptionZoom>().Next();
                    }
                    // Scale grows by the per-frame change in finger spread (in pixels) times
                    // deltaTime times 0.1. For example, fingers moving 30 px further apart in a
                    // 0.016 s frame add 30 * 0.016 * 0.1 = 0.048 to each axis. Pinching inward
                    // gives a negative change and shrinks the board. The z axis changes too
                    // because Vector3.one is used.
                    tileRenderer.transform.localScale += Vector3.one * (Vector2.Distance(Input.touches[0].position, Input.touches[1].position) - initTouchDist) * Time.deltaTime * .1f;
                    // Zoom is clamped to the range [1, 1.5]. Only x is tested, which is enough
                    // because every axis receives the same increment and both clamps write a
                    // uniform vector back.
                    if (tileRenderer.transform.localScale.x < 1f)
                    {
                        tileRenderer.transform.localScale = Vector3.one;
                    }
                    if (tileRenderer.transform.localScale.x > 1.5f)
                    {
                        tileRenderer.transform.localScale = Vector3.one * 1.5f;
                    }
                    // Keeps the board point that was under the first finger when the pinch began
                    // fixed on screen. For example, with the anchor at (2,1) and the board centre
                    // at (0,0) at scale 1, the stored offset is (-2,-1). At scale 1.5 the centre
                    // becomes (2,1) + (-3,-1.5) = (-1,-0.5), so the point 1.5 * (2,1) from it
                    // lands back on (2,1).
                    tileRenderer.transform.position = initTouchVector[0] + initTouchVector[1] * tileRenderer.transform.localScale.x;
                    // ClampBoard may shift the position just set, so the tile size and the overlay
                    // placements are recomputed only after it, from the final transform.
                    ClampBoard();
                    CalculateTileSize();
                    SetGridlineTransform();
                    SetGuideNumberPos();
                    SetTagTransform();
                }
                // Runs on every two-finger frame outside control pad mode, whether or not a zoom
                // step happened above. It is called before the distance and anchor are recorded.
                ReleaseTouchProc();
                // The distance is refreshed every frame, so the next comparison and the scale step
                // use the change since the last frame, not since the pinch began.
                initTouchDist = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                // The anchor is captured once per pinch. Vector2.zero marks it as unset, and the
                // single-pointer branch writes that value back as soon as fewer than two fingers
                // are down.
                if (initTouchVector[0] == Vector2.zero)
                {
                    // The anchor is the world point under the first finger. It is paired with the
                    // board offset stored next, which is used by the position update in the zoom
                    // branch.
                    initTouchVector[0] = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                    // The offset is divided by the current scale so that the position update in
                    // the zoom branch above can multiply it by whatever scale comes next.
                    initTouchVector[1] = ((Vector2)tileRenderer.transform.position - initTouchVector[0]) / tileRenderer.transform.localScale.x;
                }
            }
        }
        else
        {
            // Any frame with fewer than two touches clears the pinch state, so lifting one finger
            // and pinching again starts a fresh anchor and skips the zoom on its first frame.
            initTouchVector[0] = Vector2.zero;
            initTouchDist = 0;
            // In control pad mode this method only starts a selection on press. Dragging and
            // releasing are not handled in this branch at all.
            if (PlayerPrefs.GetInt("ControlPad") == 1)
            {
                // With no touches, the mouse stands in as the pointer.
                if (Input.touchCount == 0)
                {
                    // Pointer id -1 is the left mouse button for the EventSystem, so clicks that
                    // land on UI never reach the board.
                    if (!EventSystem.current.IsPointerOverGameObject(-1))
                    {
                        if (Input.GetKeyDown(KeyCode.Mouse0))
                        {
                            int[] touchIndex;
                            // The returned pair is treated as horizontal index in [0] and vertical
                            // index in [1]. The code below checks [0] for left/right and [1] for
                            // up/down.
                            touchIndex = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                            // The board is taken as 100 by 100 tiles, valid indices 0 to 99 on
                            // each axis. A click outside that range is ignored without sound or
                            // any change of state.
                            if (touchIndex[0] >= 0 && touchIndex[0] < 100 && touchIndex[1] >= 0 && touchIndex[1] < 100)
                            {
                                SoundManager.Instance.PlaySFX("PixelSelect", false);
                                // ReleaseTouchProc runs before the new indices are written, so it
                                // acts on the previous selection rather than the one being
                                // started.
                                ReleaseTouchProc();

                                // Two separate arrays are created, so later writes to one index
                                // array cannot change the other.
                                initialTouchIndexOnBoard = new int[] { touchIndex[0], touchIndex[1] };
                                currentTouchIndexOnBoard = new int[] { initialTouchIndexOnBoard[0], initialTouchIndexOnBoard[1] };

                                // With initial and current on the same tile, the selection is
                                // drawn as the single tapped tile.
                                SetSelectionAreaTransformOnKeyDown();
                            }
                        }
                    }
                }
                else if (!EventSystem.current.IsPointerOverGameObject(0))
                {
                    // The touch counterpart reacts only to the first frame of a touch. Moved,
                    // Stationary and Ended phases do nothing in control pad mode.
                    if (Input.touches[0].phase == TouchPhase.Began)
                    {
                        int[] touchIndex;
                        touchIndex = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                        // Same 100 by 100 range check as the mouse path. A press outside the board
                        // leaves the previous selection untouched.
                        if (touchIndex[0] >= 0 && touchIndex[0] < 100 && touchIndex[1] >= 0 && touchIndex[1] < 100)
                        {
                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                            ReleaseTouchProc();

                            initialTouchIndexOnBoard = new int[] { touchIndex[0], touchIndex[1] };
                            currentTouchIndexOnBoard = new int[] { initialTouchIndexOnBoard[0], initialTouchIndexOnBoard[1] };

                            SetSelectionAreaTransformOnKeyDown();
                        }
                    }
                }
            }
            else if (PlayerPrefs.GetInt("Magnifying") == 1)
            {
                // In magnifier mode a press is classified once: on the glass (drag paints a
                // selection), on the handle (drag moves the glass), or elsewhere on the board
                // (jump there). Holding and releasing then act on that choice through
                // isTouchMagnifyGlass and isTouchMagnifyHandle.
                if (Input.touchCount == 0)
                {
                    if (Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        // For the mouse, the UI check is made only on the press frame. Hold and
                        // release frames act on the flags recorded here even if the pointer later
                        // passes over UI.
                        if (!EventSystem.current.IsPointerOverGameObject(-1))
                        {
                            // The press point is kept in world space for the hit tests below and
                            // in board indices for the range checks made while holding.
                            initialTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            currentTouchPos = initialTouchPos;
                            initialTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                            currentTouchIndexOnBoard = initialTouchIndexOnBoard;

                            // ScreenToWorldPoint does not give the renderer's depth, so each test
                            // copies the renderer's own z into the point and bounds.Contains
                            // compares only the x and y overlap. The glass is tested before the
                            // handle, so a point inside both counts as a glass press.
                            if (magnifyGlass.bounds.Contains(new Vector3(currentTouchPos.x, currentTouchPos.y, magnifyGlass.transform.position.z)))
                            {
                                isTouchMagnifyGlass = true;
                            }
                            else if (magnifyHandle.bounds.Contains(new Vector3(currentTouchPos.x, currentTouchPos.y, magnifyHandle.transform.position.z)))
                            {
                                isTouchMagnifyHandle = true;
                            }
                            else if (currentTouchIndexOnBoard[0] >= 0 && currentTouchIndexOnBoard[0] < 100 && currentTouchIndexOnBoard[1] >= 0 && currentTouchIndexOnBoard[1] < 100)
                            {
                                // A press on the board away from the glass moves the focus line
                                // and the glass to that tile. It also records prev as the tile
                                // last announced by sound.
                                SoundManager.Instance.PlaySFX("PixelSelect", false);
                                prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                SetFocusLineTransform(currentTouchIndexOnBoard);
                                // Here the glass follows the raw pointer. It is snapped to the
                                // tile centre when the button is released.
                                SetMagnifyPosition(currentTouchPos);
                            }
                        }
                    }
                    else if (Input.GetKey(KeyCode.Mouse0))
                    {
                        // Only a press that began on the glass paints. A press that began
                        // elsewhere on the board does nothing while held.
                        if (isTouchMagnifyGlass)
                        {
                            // The validity check uses the initial index, so a press on a glass
                            // sitting outside the 0..99 range never starts a fill.
                            if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                            {
                                // The cancel control fades to half alpha over 0.1 s (DOTween's
                                // DOFade takes the end alpha and the duration). It stays visible
                                // during the drag so that releasing on it can abort the fill, as
                                // checked on mouse-up.
                                penCancel.gameObject.SetActive(true);
                                penCancel.DOFade(0.5f, 0.1f);
                                currentTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                                // The tile index comes from the unclamped pointer, while the glass
                                // below is drawn at the clamped point, so the selection can extend
                                // past where the glass stops.
                                currentTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                                Vector2 mousePos = currentTouchPos;
                                // Clamps the glass position into the rectangle from cornerMin to
                                // cornerMax, one axis at a time. For example, with cornerMin.x =
                                // -3 a pointer at x = -4 puts the glass at x = -3.
                                if (mousePos.x < cornerMin.x)
                                {
                                    mousePos.x = cornerMin.x;
                                }
                                else if (mousePos.x > cornerMax.x)
                                {
                                    mousePos.x = cornerMax.x;
                                }
                                if (mousePos.y < cornerMin.y)
                                {
                                    mousePos.y = cornerMin.y;
                                }
                                else if (mousePos.y > cornerMax.y)
                                {
                                    mousePos.y = cornerMax.y;
                                }

                                SetMagnifyPosition(mousePos);

                                // The first held frame after a glass press switches to FillTile
                                // and draws the start tile. A direction is chosen only on later
                                // frames.
                                if (dragMode == DragMode.None)
                                {
                                    dragMode = DragMode.FillTile;
                                    SetSelectionAreaTransformOnKeyDown();
                                }
                                else if (dragMode == DragMode.FillTile)
                                {
                                    // The drag locks to one axis as soon as the current tile
                                    // differs from the start. The horizontal axis is tested first,
                                    // so a diagonal move locks horizontally: from (10,20) to
                                    // (11,22) gives Right.
                                    if (mouseDirection == MouseDirection.None)
                                    {
                                        if (currentTouchIndexOnBoard[0] < initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.Left;
                                        }
                                        else if (currentTouchIndexOnBoard[0] > initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.Right;
                                        }
                                        else if (currentTouchIndexOnBoard[1] > initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.Up;
                                        }
                                        else if (currentTouchIndexOnBoard[1] < initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.Down;
                                        }
                                        // When the pointer is still on the start tile,
                                        // mouseDirection stays None and the selection is redrawn
                                        // at the start tile.
                                        SetSelectionAreaTransformOnKeyDown();
                                    }
                                    else if (mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                                    {
                                        // Sound plays once per new tile along the locked axis,
                                        // because prev is moved to each tile as it is reached.
                                        if (currentTouchIndexOnBoard[0] != prevTouchIndexOnBoard[0])
                                        {
                                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        }
                                        // Returning to the start tile's column unlocks the axis.
                                        // For example, locked Right from x = 10, moving back to x
                                        // = 10 sets None, and the next frame may lock Up or Down
                                        // instead.
                                        if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.None;
                                        }
                                        SetSelectionAreaTransformOnHorizontalDrag();
                                    }
                                    else if (mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                                    {
                                        // Vertical counterpart of the horizontal branch: a sound
                                        // for each new row, and an unlock when the row returns to
                                        // the start row.
                                        if (currentTouchIndexOnBoard[1] != prevTouchIndexOnBoard[1])
                                        {
                                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        }
                                        if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.None;
                                        }
                                        SetSelectionAreaTransformOnVerticalDrag();
                                    }
                                }
                            }
                        }
                        else if (isTouchMagnifyHandle)
                        {
                            // Handle drag moves the glass without painting. The pointer itself
                            // never becomes the selection here.
                            currentTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            // Subtracts the handle's local offset, scaled by its parent's x scale,
                            // so the handle stays under the pointer. For example, with the handle
                            // at local (1,-1) under a parent scaled 0.5 and the pointer at (2,2),
                            // the glass target is (2,2) - (0.5,-0.5) = (1.5,2.5).
                            Vector2 mousePos = currentTouchPos - (Vector2)magnifyHandle.transform.localPosition * magnifyHandle.transform.parent.localScale.x;
                            if (mousePos.x < cornerMin.x)
                            {
                                mousePos.x = cornerMin.x;
                            }
                            else if (mousePos.x > cornerMax.x)
                            {
                                mousePos.x = cornerMax.x;
                            }
                            if (mousePos.y < cornerMin.y)
                            {
                                mousePos.y = cornerMin.y;
                            }
                            else if (mousePos.y > cornerMax.y)
                            {
                                mousePos.y = cornerMax.y;
                            }
                            // The handle-derived position gets the same cornerMin/cornerMax clamp
                            // as a glass drag.
                            SetMagnifyPosition(mousePos);
                            // The focus line is read back from the glass transform after it moved,
                            // so it tracks the tile under the glass rather than the tile under the
                            // pointer.
                            SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
                        }
                    }
                    else if (Input.GetKeyUp(KeyCode.Mouse0))
                    {
                        // Releasing while the cancel control is the EventSystem's selected object
                        // skips the fill and its cleanup. The glass is still snapped and the flags
                        // are still cleared below.
                        if (isTouchMagnifyGlass && EventSystem.current.currentSelectedGameObject != penCancel.gameObject)
                        {
                            // The fill commits only if the press began on a valid tile and at
                            // least one held frame reached FillTile. A click on the glass with no
                            // hold frame therefore commits nothing.
                            if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100 && dragMode == DragMode.FillTile)
                            {
                                FillTileOnKeyUp(isFillCheck);
                            }
                            // Cleanup after a glass drag: release the gesture, move the focus line
                            // to the glass's tile, and hide the cancel control.
                            ReleaseTouchProc();
                            SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
                            penCancel.gameObject.SetActive(false);
                        }

                        // Every mouse-up in this mode, whatever was pressed, snaps the glass to
                        // the centre of the tile under it. For example, with bounds.min.x = -5,
                        // delTileSize = 0.1 and index 3, x = -5 + 0.1 * 3.5 = -4.65.
                        currentTouchIndexOnBoard = GetIndexOnBoard(magnifyGlass.transform.position);
                        SetMagnifyPosition(new Vector3(tileRenderer.bounds.min.x + delTileSize * (currentTouchIndexOnBoard[0] + 0.5f), tileRenderer.bounds.min.y + delTileSize * (currentTouchIndexOnBoard[1] + 0.5f)));
                        // Clearing both flags ensures the next press is classified afresh.
                        isTouchMagnifyGlass = false;
                        isTouchMagnifyHandle = false;
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Began)
                {
                    // Touch counterpart of the mouse press. It runs only on the Began phase, with
                    // the UI check made against touch 0.
                    if (!EventSystem.current.IsPointerOverGameObject(0))
                    {
                        initialTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                        currentTouchPos = initialTouchPos;
                        initialTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.touches[0].position));
                        currentTouchIndexOnBoard = initialTouchIndexOnBoard;

                        // Same classification order as the mouse press: glass, then handle, then a
                        // board tile.
                        if (magnifyGlass.bounds.Contains(new Vector3(currentTouchPos.x, currentTouchPos.y, magnifyGlass.transform.position.z)))
                        {
                            isTouchMagnifyGlass = true;
                        }
                        else if (magnifyHandle.bounds.Contains(new Vector3(currentTouchPos.x, currentTouchPos.y, magnifyHandle.transform.position.z)))
                        {
                            isTouchMagnifyHandle = true;
                        }
                        else if (currentTouchIndexOnBoard[0] >= 0 && currentTouchIndexOnBoard[0] < 100 && currentTouchIndexOnBoard[1] >= 0 && currentTouchIndexOnBoard[1] < 100)
                        {
                            // A tap on the board away from the glass moves the focus line and the
                            // glass there, exactly as the mouse path does.
                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                            SetFocusLineTransform(currentTouchIndexOnBoard);
                            SetMagnifyPosition(currentTouchPos);
                        }
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
                {
                    // Both Moved and Stationary frames are handled, so a finger resting on the
                    // glass still reaches FillTile and keeps the selection drawn. This branch does
                    // not show the cancel control.
                    if (isTouchMagnifyGlass)
                    {
                        // A glass drag whose press started off the board range is ignored for the
                        // whole touch.
                        if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                        {
                            // The finger's world point drives both the tile index and the glass
                            // position. Only the glass position is clamped.
                            currentTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                            currentTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.touches[0].position));
                            Vector2 mousePos = currentTouchPos;
                            if (mousePos.x < cornerMin.x)
                            {
                                mousePos.x = cornerMin.x;
                            }
                            else if (mousePos.x > cornerMax.x)
                            {
                                mousePos.x = cornerMax.x;
                            }
                            if (mousePos.y < cornerMin.y)
                            {
                                mousePos.y = cornerMin.y;
                            }
                            else if (mousePos.y > cornerMax.y)
                            {
                                mousePos.y = cornerMax.y;
                            }

                            SetMagnifyPosition(mousePos);

                            // On the first held frame the fill starts at the press tile. The axis
                            // lock waits until the finger reaches another tile.
                            if (dragMode == DragMode.None)
                            {
                                dragMode = DragMode.FillTile;
                                SetSelectionAreaTransformOnKeyDown();
                            }
                            else if (dragMode == DragMode.FillTile)
                            {
                                // The axis is picked with horizontal priority, and the selection
                                // is redrawn even when no axis was chosen yet.
                                if (mouseDirection == MouseDirection.None)
                                {
                                    if (currentTouchIndexOnBoard[0] < initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.Left;
                                    }
                                    else if (currentTouchIndexOnBoard[0] > initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.Right;
                                    }
                                    else if (currentTouchIndexOnBoard[1] > initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.Up;
                                    }
                                    else if (currentTouchIndexOnBoard[1] < initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.Down;
                                    }
                                    SetSelectionAreaTransformOnKeyDown();
                                }
                                else if (mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                                {
                                    // Row and column changes are announced by sound only along the
                                    // locked axis. Movement on the other axis is neither announced
                                    // nor drawn.
                                    if (currentTouchIndexOnBoard[0] != prevTouchIndexOnBoard[0])
                                    {
                                        SoundManager.Instance.PlaySFX("PixelSelect", false);
                                        prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                    }
                                    // Coming back to the start column frees the axis for a fresh
                                    // choice on the next frame.
                                    if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.None;
                                    }
                                    SetSelectionAreaTransformOnHorizontalDrag();
                                }
                                else if (mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                                {
                                    if (currentTouchIndexOnBoard[1] != prevTouchIndexOnBoard[1])
                                    {
                                        SoundManager.Instance.PlaySFX("PixelSelect", false);
                                        prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                    }
                                    // Coming back to the start row frees the axis the same way for
                                    // vertical drags.
                                    if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.None;
                                    }
                                    SetSelectionAreaTransformOnVerticalDrag();
                                }
                            }
                        }
                    }
                    else if(isTouchMagnifyHandle)
                    {
                        // Touch version of the handle drag. The glass keeps its offset from the
                        // finger, and the focus line follows the glass's tile.
                        currentTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                        Vector2 mousePos = currentTouchPos - (Vector2)magnifyHandle.transform.localPosition * magnifyHandle.transform.parent.localScale.x;
                        if (mousePos.x < cornerMin.x)
                        {
                            mousePos.x = cornerMin.x;
                        }
                        else if (mousePos.x > cornerMax.x)
                        {
                            mousePos.x = cornerMax.x;
                        }
                        if (mousePos.y < cornerMin.y)
                        {
                            mousePos.y = cornerMin.y;
                        }
                        else if (mousePos.y > cornerMax.y)
                        {
                            mousePos.y = cornerMax.y;
                        }
                        SetMagnifyPosition(mousePos);
                        SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    // On touch end, a glass drag commits if it reached FillTile, then the focus
                    // line moves to the glass's tile. A handle drag or a board tap skips straight
                    // to the snap below.
                    if (isTouchMagnifyGlass)
                    {
                        if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100 && dragMode == DragMode.FillTile)
                        {
                            FillTileOnKeyUp(isFillCheck);
                        }
                        ReleaseTouchProc();
                        SetFocusLineTransform(GetIndexOnBoard(magnifyGlass.transform.position));
                    }

                    // This touch path does not check penCancel before filling, unlike the mouse
                    // path's GetKeyUp branch above.
                    currentTouchIndexOnBoard = GetIndexOnBoard(magnifyGlass.transform.position);
                    // The glass is snapped to its tile centre on every touch end in this mode, the
                    // same formula as the mouse-up branch.
                    SetMagnifyPosition(new Vector3(tileRenderer.bounds.min.x + delTileSize * (currentTouchIndexOnBoard[0] + 0.5f), tileRenderer.bounds.min.y + delTileSize * (currentTouchIndexOnBoard[1] + 0.5f)));
                    // Both flags are cleared so that the next touch is classified from scratch.
                    isTouchMagnifyGlass = false;
                    isTouchMagnifyHandle = false;
                }
            }
            else
            {
                // Default scheme. At the minimum zoom every drag paints. When zoomed in, a press
                // becomes a fill only after a long hold, and becomes a pan if it moves far enough
                // first.
                if (Input.touchCount == 0)
                {
                    // The mouse press only records where the gesture began. The choice between
                    // fill and pan is made on the held frames that follow.
                    if (Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        if (!EventSystem.current.IsPointerOverGameObject(-1))
                        {
                            // The world point is kept for the pan distance test, and the board
                            // index is kept for the range checks and the axis lock.
                            initialTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            currentTouchPos = initialTouchPos;
                            initialTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                            currentTouchIndexOnBoard = initialTouchIndexOnBoard;
                        }
                    }
                    else if (Input.GetKey(KeyCode.Mouse0))
                    {
                        // At scale one the board cannot pan, so the hold goes straight to filling.
                        // Unity's Vector3 equality allows tiny float differences, and the zoom
                        // clamp writes exactly Vector3.one, so this holds at minimum zoom.
                        if (tileRenderer.transform.localScale == Vector3.one)
                        {
                            // Drags that start outside the 0..99 board range are ignored for the
                            // whole press.
                            if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                            {
                                currentTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                                // At minimum zoom the first held frame starts a fill immediately
                                // with a sound, and prev is set so the first tile is not announced
                                // twice.
                                if (dragMode == DragMode.None)
                                {
                                    dragMode = DragMode.FillTile;
                                    SoundManager.Instance.PlaySFX("PixelSelect", false);
                                    prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                    SetSelectionAreaTransformOnKeyDown();
                                }
                                else if (dragMode == DragMode.FillTile)
                                {
                                    // The cancel control is re-shown and re-faded on every held
                                    // frame while filling.
                                    penCancel.gameObject.SetActive(true);
                                    penCancel.DOFade(0.5f, 0.1f);
                                    // The first tile that differs from the start locks the axis,
                                    // testing horizontal before vertical.
                                    if (mouseDirection == MouseDirection.None)
                                    {
                                        if (currentTouchIndexOnBoard[0] < initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.Left;
                                        }
                                        else if (currentTouchIndexOnBoard[0] > initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.Right;
                                        }
                                        else if (currentTouchIndexOnBoard[1] > initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.Up;
                                        }
                                        else if (currentTouchIndexOnBoard[1] < initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.Down;
                                        }
                                        SetSelectionAreaTransformOnKeyDown();
                                    }
                                    else if (mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                                    {
                                        // Sound is played per new column along the locked
                                        // horizontal axis, and the axis is unlocked on returning
                                        // to the start column.
                                        if (currentTouchIndexOnBoard[0] != prevTouchIndexOnBoard[0])
                                        {
                                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        }
                                        if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.None;
                                        }
                                        SetSelectionAreaTransformOnHorizontalDrag();
                                    }
                                    else if (mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                                    {
                                        // Vertical counterpart of the lock: a sound per new row
                                        // and an unlock at the start row.
                                        if (currentTouchIndexOnBoard[1] != prevTouchIndexOnBoard[1])
                                        {
                                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        }
                                        if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.None;
                                        }
                                        SetSelectionAreaTransformOnVerticalDrag();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Zoomed in, the held pointer is tracked in world space too, because
                            // panning and edge scrolling need its position as well as its tile.
                            if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                            {
                                currentTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                                currentTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                                if (dragMode == DragMode.None)
                                {
                                    // pressedTime grows only while the gesture is still undecided.
                                    // The time test runs before the distance test, so on a frame
                                    // where both hold, the fill wins. For example, holding still
                                    // past pressedThreadHold starts a fill, while moving more than
                                    // tileMoveThreadHold in world units before that starts a pan.
                                    pressedTime += Time.deltaTime;
                                    if (pressedTime >= pressedThreadHold)
                                    {
                                        // Entering FillTile ends the undecided phase, so
                                        // pressedTime stops growing for the rest of this press.
                                        dragMode = DragMode.FillTile;
                                        // Tutorial step 2 is closed by the first long-press fill,
                                        // and step 1 advances on the first pan just below. Step 0
                                        // advances on the first pinch.
                                        if (_zoomTuto.activeSelf && _zoomTuto.GetComponent<Animator>().GetInteger("Step") == 2)
                                        {
                                            _zoomTuto.SetActive(false);
                                        }
                                        SoundManager.Instance.PlaySFX("PixelSelect", false);
                                        prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        SetSelectionAreaTransformOnKeyDown();
                                    }
                                    else if (Vector2.Distance(initialTouchPos, currentTouchPos) > tileMoveThreadHold)
                                    {
                                        if (_zoomTuto.activeSelf && _zoomTuto.GetComponent<Animator>().GetInteger("Step") == 1)
                                        {
                                            _zoomTuto.GetComponent<OptionZoom>().Next();
                                        }
                                        // Once panning begins, the gesture stays a pan until
                                        // release, because no branch leaves TileMove.
                                        dragMode = DragMode.TileMove;
                                        // The board position at the moment panning starts is the
                                        // base that later pointer displacement is added to.
                                        initialBoardPos = tileRenderer.transform.position;
                                    }
                                }
                                else if (dragMode == DragMode.FillTile)
                                {
                                    // Shown on every filling frame so that a release on the cancel
                                    // control can abort the fill.
                                    penCancel.gameObject.SetActive(true);
                                    penCancel.DOFade(0.5f, 0.1f);
                                    // Axis lock in the zoomed-in fill, chosen with horizontal
                                    // priority as in the other paths.
                                    if (mouseDirection == MouseDirection.None)
                                    {
                                        if (currentTouchIndexOnBoard[0] < initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.Left;
                                        }
                                        else if (currentTouchIndexOnBoard[0] > initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.Right;
                                        }
                                        else if (currentTouchIndexOnBoard[1] > initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.Up;
                                        }
                                        else if (currentTouchIndexOnBoard[1] < initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.Down;
                                        }
                                        SetSelectionAreaTransformOnKeyDown();
                                    }
                                    else if (mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                                    {
                                        // Sound is played once per new column, and the lock is
                                        // released at the start column.
                                        if (currentTouchIndexOnBoard[0] != prevTouchIndexOnBoard[0])
                                        {
                                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        }
                                        if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                                        {
                                            mouseDirection = MouseDirection.None;
                                        }
                                        SetSelectionAreaTransformOnHorizontalDrag();
                                    }
                                    else if (mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                                    {
                                        // Sound is played once per new row, and the lock is
                                        // released at the start row.
                                        if (currentTouchIndexOnBoard[1] != prevTouchIndexOnBoard[1])
                                        {
                                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                                            prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                        }
                                        if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                                        {
                                            mouseDirection = MouseDirection.None;
                                        }
                                        SetSelectionAreaTransformOnVerticalDrag();
                                    }

                                    // Auto-scroll while filling near the screen edge: past the
                                    // inner rectangle touchMoveCornerMin/Max, the board moves away
                                    // from that edge at one unit per second (Translate with
                                    // deltaTime, in local space), bringing the tiles beyond it
                                    // into view. The else-if chain moves along at most one axis
                                    // per frame, horizontal first, and an axis lock blocks
                                    // scrolling on the other axis.
                                    if (currentTouchPos.x < touchMoveCornerMin.x && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right))
                                    {
                                        tileRenderer.transform.Translate(Vector3.right * Time.deltaTime);
                                        ClampBoard();
                                        SetGridlineTransform();
                                        SetGuideNumberPos();
                                        SetTagTransform();
                                    }
                                    else if (currentTouchPos.x > touchMoveCornerMax.x && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right))
                                    {
                                        // The pointer is past the right edge, so the board slides
                                        // left to reveal tiles on the right.
                                        tileRenderer.transform.Translate(Vector3.left * Time.deltaTime);
                                        ClampBoard();
                                        SetGridlineTransform();
                                        SetGuideNumberPos();
                                        SetTagTransform();
                                    }
                                    else if (currentTouchPos.y > touchMoveCornerMax.y && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down))
                                    {
                                        // The pointer is past the top edge, so the board slides
                                        // down, allowed only while unlocked or locked vertically.
                                        tileRenderer.transform.Translate(Vector3.down * Time.deltaTime);
                                        ClampBoard();
                                        SetGridlineTransform();
                                        SetGuideNumberPos();
                                        SetTagTransform();
                                    }
                                    else if (currentTouchPos.y < touchMoveCornerMin.y && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down))
                                    {
                                        // The pointer is past the bottom edge, so the board slides
                                        // up, with the same vertical-lock condition.
                                        tileRenderer.transform.Translate(Vector3.up * Time.deltaTime);
                                        ClampBoard();
                                        SetGridlineTransform();
                                        SetGuideNumberPos();
                                        SetTagTransform();
                                    }
                                }
                                else if (dragMode == DragMode.TileMove)
                                {
                                    // The pan is absolute: the base position plus the total
                                    // pointer displacement since the press. Small per-frame errors
                                    // therefore do not accumulate, and ClampBoard can pull the
                                    // board back without the offset drifting.
                                    Vector2 moveDelta = currentTouchPos - initialTouchPos;
                                    tileRenderer.transform.position = initialBoardPos + moveDelta;
                                    ClampBoard();
                                    SetGridlineTransform();
                                    SetGuideNumberPos();
                                    SetTagTransform();
                                }
                            }
                        }
                    }
                    else if (Input.GetKeyUp(KeyCode.Mouse0))
                    {
                        // A mouse-up commits only for presses that began on the board. Panning
                        // (TileMove) commits nothing.
                        if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                        {
                            // An active fill commits unless the release lands on the cancel
                            // control, which is then hidden.
                            if (dragMode == DragMode.FillTile && EventSystem.current.currentSelectedGameObject != penCancel.gameObject)
                            {
                                FillTileOnKeyUp(isFillCheck);
                                penCancel.gameObject.SetActive(false);
                            }
                            else if(dragMode == DragMode.None && currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0] && currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                            {
                                // A short click that never changed mode and ended on its start
                                // tile fills that single tile. For example, press and release on
                                // (5,7) with no hold long enough and no pan fills (5,7).
                                SoundManager.Instance.PlaySFX("PixelSelect", false);
                                FillTileOnKeyUp(isFillCheck);
                                penCancel.gameObject.SetActive(false);
                            }
                        }
                        if (PlayerPrefs.GetInt("ControlPad") == 0)
                        {
                            ReleaseTouchProc();
                        }
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Began)
                {
                    // The touch press records its start point just as the mouse press does.
                    // Presses on UI are left unrecorded.
                    if (!EventSystem.current.IsPointerOverGameObject(0))
                    {
                        initialTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                        currentTouchPos = initialTouchPos;
                        initialTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.touches[0].position));
                        currentTouchIndexOnBoard = initialTouchIndexOnBoard;
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
                {
                    // Touch at minimum zoom paints at once, without the long-press wait used when
                    // zoomed in.
                    if (tileRenderer.transform.localScale == Vector3.one)
                    {
                        // The start tile must lie inside 0..99 on both axes, or the whole touch is
                        // ignored while held.
                        if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                        {
                            currentTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.touches[0].position));

                            // First held touch frame: a fill starts at the press tile with a
                            // sound, and prev records it.
                            if (dragMode == DragMode.None)
                            {
                                dragMode = DragMode.FillTile;
                                SoundManager.Instance.PlaySFX("PixelSelect", false);
                                prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                SetSelectionAreaTransformOnKeyDown();
                            }
                            else if (dragMode == DragMode.FillTile)
                            {
                                // The axis lock uses the same horizontal-first order as every
                                // other fill path.
                                if (mouseDirection == MouseDirection.None)
                                {
                                    if (currentTouchIndexOnBoard[0] < initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.Left;
                                    }
                                    else if (currentTouchIndexOnBoard[0] > initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.Right;
                                    }
                                    else if (currentTouchIndexOnBoard[1] > initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.Up;
                                    }
                                    else if (currentTouchIndexOnBoard[1] < initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.Down;
                                    }
                                    SetSelectionAreaTransformOnKeyDown();
                                }
                                else if (mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                                {
                                    // Sound is played per new column only while locked
                                    // horizontally.
                                    if (currentTouchIndexOnBoard[0] != prevTouchIndexOnBoard[0])
                                    {
                                        SoundManager.Instance.PlaySFX("PixelSelect", false);
                                        prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                    }
                                    if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.None;
                                    }
                                    SetSelectionAreaTransformOnHorizontalDrag();
                                }
                                else if (mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                                {
                                    // Sound is played per new row only while locked vertically.
                                    if (currentTouchIndexOnBoard[1] != prevTouchIndexOnBoard[1])
                                    {
                                        SoundManager.Instance.PlaySFX("PixelSelect", false);
                                        prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                    }
                                    if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.None;
                                    }
                                    SetSelectionAreaTransformOnVerticalDrag();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                        {
                            // Zoomed-in touch tracks both the world point and the tile each frame,
                            // for the hold-or-pan decision and the edge scroll.
                            currentTouchPos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
                            currentTouchIndexOnBoard = GetIndexOnBoard(Camera.main.ScreenToWorldPoint(Input.touches[0].position));

                            if (dragMode == DragMode.None)
                            {
                                // Same race as the mouse path: holding still until
                                // pressedThreadHold starts a fill, and moving beyond
                                // tileMoveThreadHold first starts a pan.
                                pressedTime += Time.deltaTime;
                                if (pressedTime >= pressedThreadHold)
                                {
                                    if (_zoomTuto.activeSelf && _zoomTuto.GetComponent<Animator>().GetInteger("Step") == 2)
                                    {
                                        _zoomTuto.SetActive(false);
                                    }
                                    dragMode = DragMode.FillTile;
                                    SoundManager.Instance.PlaySFX("PixelSelect", false);
                                    prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                    SetSelectionAreaTransformOnKeyDown();
                                }
                                else if (Vector2.Distance(initialTouchPos, currentTouchPos) > tileMoveThreadHold)
                                {
                                    if (_zoomTuto.activeSelf && _zoomTuto.GetComponent<Animator>().GetInteger("Step") == 1)
                                    {
                                        _zoomTuto.GetComponent<OptionZoom>().Next();
                                    }
                                    // The touch enters pan mode and stays in it until the finger
                                    // lifts.
                                    dragMode = DragMode.TileMove;
                                    initialBoardPos = tileRenderer.transform.position;
                                }
                            }
                            else if (dragMode == DragMode.FillTile)
                            {
                                // In this path the sound plays whenever either index changes,
                                // before any axis lock. The locked branches below therefore redraw
                                // without playing sounds of their own.
                                if (currentTouchIndexOnBoard[0] != prevTouchIndexOnBoard[0] || currentTouchIndexOnBoard[1] != prevTouchIndexOnBoard[1])
                                {
                                    SoundManager.Instance.PlaySFX("PixelSelect", false);
                                    prevTouchIndexOnBoard = currentTouchIndexOnBoard;
                                }

                                // Axis selection for zoomed-in touch fills, horizontal first, and
                                // redrawn even while unlocked.
                                if (mouseDirection == MouseDirection.None)
                                {
                                    if (currentTouchIndexOnBoard[0] < initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.Left;
                                    }
                                    else if (currentTouchIndexOnBoard[0] > initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.Right;
                                    }
                                    else if (currentTouchIndexOnBoard[1] > initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.Up;
                                    }
                                    else if (currentTouchIndexOnBoard[1] < initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.Down;
                                    }
                                    SetSelectionAreaTransformOnKeyDown();
                                }
                                else if (mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right)
                                {
                                    // Unlock on returning to the start column. No sound is played
                                    // here because the check above already handled it.
                                    if (currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0])
                                    {
                                        mouseDirection = MouseDirection.None;
                                    }
                                    SetSelectionAreaTransformOnHorizontalDrag();
                                }
                                else if (mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down)
                                {
                                    // Unlock on returning to the start row. No sound is played
                                    // here for the same reason.
                                    if (currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                                    {
                                        mouseDirection = MouseDirection.None;
                                    }
                                    SetSelectionAreaTransformOnVerticalDrag();
                                }

                                // Edge auto-scroll for touch, with the same one-axis-per-frame
                                // priority and axis-lock gating as the mouse path.
                                if (currentTouchPos.x < touchMoveCornerMin.x && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right))
                                {
                                    tileRenderer.transform.Translate(Vector3.right * Time.deltaTime);
                                    ClampBoard();
                                    SetGridlineTransform();
                                    SetGuideNumberPos();
                                    SetTagTransform();
                                }
                                else if (currentTouchPos.x > touchMoveCornerMax.x && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Left || mouseDirection == MouseDirection.Right))
                                {
                                    tileRenderer.transform.Translate(Vector3.left * Time.deltaTime);
                                    ClampBoard();
                                    SetGridlineTransform();
                                    SetGuideNumberPos();
                                    SetTagTransform();
                                }
                                else if (currentTouchPos.y > touchMoveCornerMax.y && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down))
                                {
                                    tileRenderer.transform.Translate(Vector3.down * Time.deltaTime);
                                    ClampBoard();
                                    SetGridlineTransform();
                                    SetGuideNumberPos();
                                    SetTagTransform();
                                }
                                else if (currentTouchPos.y < touchMoveCornerMin.y && (mouseDirection == MouseDirection.None || mouseDirection == MouseDirection.Up || mouseDirection == MouseDirection.Down))
                                {
                                    tileRenderer.transform.Translate(Vector3.up * Time.deltaTime);
                                    ClampBoard();
                                    SetGridlineTransform();
                                    SetGuideNumberPos();
                                    SetTagTransform();
                                }
                            }
                            else if (dragMode == DragMode.TileMove)
                            {
                                // The touch pan uses the total finger displacement from the press,
                                // added to the board position saved when panning began.
                                Vector2 moveDelta = currentTouchPos - initialTouchPos;
                                tileRenderer.transform.position = initialBoardPos + moveDelta;
                                ClampBoard();
                                SetGridlineTransform();
                                SetGuideNumberPos();
                                SetTagTransform();
                            }
                        }
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    // Touch release commits only for presses that began on the board. A pan ends
                    // here with nothing filled.
                    if (initialTouchIndexOnBoard[0] >= 0 && initialTouchIndexOnBoard[0] < 100 && initialTouchIndexOnBoard[1] >= 0 && initialTouchIndexOnBoard[1] < 100)
                    {
                        // A touch that reached FillTile commits its selection on lift.
                        if (dragMode == DragMode.FillTile)
                        {
                            FillTileOnKeyUp(isFillCheck);
                        }
                        else if (dragMode == DragMode.None && currentTouchIndexOnBoard[0] == initialTouchIndexOnBoard[0] && currentTouchIndexOnBoard[1] == initialTouchIndexOnBoard[1])
                        {
                            // A tap that stayed undecided and ended on its start tile fills that
                            // one tile, after a sound.
                            SoundManager.Instance.PlaySFX("PixelSelect", false);
                            FillTileOnKeyUp(isFillCheck);
                        }
                    }
                    if (PlayerPrefs.GetInt("ControlPad") == 0)
                    {
                        ReleaseTouchProc();
                    }
                }
            }
        }
    }
}
