/*
 * Builds the puzzle board's overlays and restores saved progress. The overlays are run-length clue
 * tags for every row and column of the solution texture, guide numbers every five tiles, focus
 * lines, a selection rectangle, masks and a magnifier. Each Create method instantiates prefabs
 * once and stores them in shared lists or fields, and the matching Set method later moves those
 * same objects from the board's current bounds, so a Create call must come before its Set
 * counterpart. Tile state lives in tileChecker, indexed [column, row], and is mirrored on
 * tileRenderer's sprite texture, which is painted per tile with SetPixels and uploaded with one
 * Apply per pass. Overlays are layered by sortingOrder offsets from the board: focus lines +3,
 * selection fill +4, its outline +5, guide numbers +6, tags +7 and the magnifier child +8.
 */
using System.Linq;
using UnityEngine;

using ToJ;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public partial class Ingame : UIManager
{
    /// <summary>
    /// Makes one tag per texture row, starting with the bottom row (i = 0 at bounds.min.y), and
    /// then one per column. Each tag's TextMesh gets the lengths of the runs of consecutive
    /// non-blank pixels. A pixel counts as blank when its alpha equals blankAlphaValue or its whole
    /// color equals blankColorValue. A line with no filled pixel gets a single 0 in the off color,
    /// and all its tiles are drawn as X and recorded as TileTag.x, so fully empty lines start
    /// already resolved.
    /// </summary>
    void CreateTags()
    {
        for (int i = 0; i < tileTexture2D.height; ++i)
        {
            GameObject go = Instantiate(horizontalTagPrefab, horizontalTags);
            // Row tags sit on the board's left edge, centred on row i: y = min.y + (i + 0.5) *
            // delTileSize.
            go.transform.position = new Vector3(tileRenderer.bounds.min.x, tileRenderer.bounds.min.y + delTileSize * 0.5f + i * delTileSize);
            go.GetComponent<SpriteRenderer>().color = tagColor;
            // Scale grows linearly with delTileSize. SetTagTransform repeats this formula, so
            // moved tags match newly created ones.
            go.transform.localScale = Vector3.one * delTileSize * 100 * numberTagScaleRatio / tagHeightPixels;
            go.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = tileRenderer.sortingOrder + 7;
            TextMesh textMesh = go.transform.GetChild(0).GetComponent<TextMesh>();
            textMesh.color = tagNumberOnColor;

            // Example: for a row of filled, filled, blank, filled, runLength becomes 1 and then 2,
            // the blank appends "2" and resets it, the last pixel makes it 1, and the code after
            // the scan appends that to give "2 1".
            int runLength = 0;
            for (int j = 0; j < tileTexture2D.width; ++j)
                if (tileTexture2D.GetPixel(j, i).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(j, i) == imageInfo.blankColorValue)
                {
                    // Consecutive or leading blanks find runLength at 0, so they add no empty
                    // entries to the text.
                    if (runLength > 0)
                    {
                        if (textMesh.text.Length == 0)
                            textMesh.text = string.Format("{0}", runLength);
                        else
                            textMesh.text = string.Format("{0} {1}", textMesh.text, runLength);
                    }

                    runLength = 0;
                }
                else
                    ++runLength;

            // After the scan, runLength holds any run reaching the row's end, which must still be
            // appended. runLength is 0 with empty text only when the row has no filled pixel.
            if (runLength == 0)
            {
                if (textMesh.text.Length == 0)
                {
                    // The zero is wrapped in a rich-text Color tag (RGBA hex) so it shows in
                    // tagNumberOffColor, while the TextMesh's own color stays tagNumberOnColor.
                    textMesh.text = string.Format("<Color=#{0}>0</Color>", ColorUtility.ToHtmlStringRGBA(tagNumberOffColor));

                    for (int j = 0; j < tileTexture2D.width; ++j)
                    {
                        // Tile (j, i) occupies the pixel block that starts at (j * pixelsPerTile,
                        // i * pixelsPerTile). xTexture2D's pixel array has to cover that whole
                        // pixelsPerTile square.
                        tileRenderer.sprite.texture.SetPixels(j * pixelsPerTile, i * pixelsPerTile, pixelsPerTile, pixelsPerTile, xTexture2D.GetPixels());
                        // tileChecker takes the column first, so the row index i goes second.
                        tileChecker[j, i] = (int)TileTag.x;
                    }
                }
            }
            else if (textMesh.text.Length == 0)
                textMesh.text = string.Format("{0}", runLength);
            else
                textMesh.text = string.Format("{0} {1}", textMesh.text, runLength);

            // List position equals row index. SetTagTransform and SetFocusLineTransform rely on
            // this when they map list entry i to a row.
            horizontalTagTextList.Add(textMesh);
        }

        for (int i = 0; i < tileTexture2D.width; ++i)
        {
            GameObject go = Instantiate(verticalTagPrefab, verticalTags);
            // Column tags sit on the board's top edge at the column centre x = min.x + (i + 0.5) *
            // delTileSize.
            go.transform.position = new Vector3(tileRenderer.bounds.min.x + delTileSize * 0.5f + i * delTileSize, tileRenderer.bounds.max.y);
            go.GetComponent<SpriteRenderer>().color = tagColor;
            go.transform.localScale = Vector3.one * delTileSize * 100 * numberTagScaleRatio / tagHeightPixels;
            go.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = tileRenderer.sortingOrder + 7;
            TextMesh textMesh = go.transform.GetChild(0).GetComponent<TextMesh>();
            textMesh.color = tagNumberOnColor;

            int runLength = 0;
            // The scan runs from the top row (height - 1) downward, so clues read top to bottom.
            // Runs are joined with newlines so they stack vertically inside the tag.
            for (int j = tileTexture2D.height - 1; j >= 0; --j)
                if (tileTexture2D.GetPixel(i, j).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(i, j) == imageInfo.blankColorValue)
                {
                    if (runLength > 0)
                    {
                        if (textMesh.text.Length == 0)
                            textMesh.text = string.Format("{0}", runLength);
                        else
                            textMesh.text = string.Format("{0}\n{1}", textMesh.text, runLength);
                    }

                    runLength = 0;
                }
                else
                    ++runLength;

            // Same end-of-scan handling as for rows: append the final run, or mark an entirely
            // blank column as X.
            if (runLength == 0)
            {
                if (textMesh.text.Length == 0)
                {
                    textMesh.text = string.Format("<Color=#{0}>0</Color>", ColorUtility.ToHtmlStringRGBA(tagNumberOffColor));

                    for (int j = tileTexture2D.height - 1; j >= 0; --j)
                    {
                        tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, xTexture2D.GetPixels());
                        tileChecker[i, j] = (int)TileTag.x;
                    }
                }
            }
            else if (textMesh.text.Length == 0)
                textMesh.text = string.Format("{0}", runLength);
            else
                textMesh.text = string.Format("{0}\n{1}", textMesh.text, runLength);

            verticalTagTextList.Add(textMesh);
        }

        // One Apply uploads every X block written above. Without it the SetPixels changes would
        // not show on screen.
        tileRenderer.sprite.texture.Apply();
    }

    /// <summary>
    /// Moves the tags made by CreateTags after the board's bounds or tile size change. Each tag
    /// keeps its fixed-axis coordinate (x for row tags, y for column tags), and the other
    /// coordinate is recomputed from its list index. Scale is refreshed with the CreateTags formula
    /// only when imageInfo.size is not 10; at size 10 tags keep whatever scale they already have.
    /// </summary>
    void SetTagTransform()
    {
        for (int i = 0; i < horizontalTagTextList.Count; ++i)
        {
            horizontalTagTextList[i].transform.parent.position = new Vector3(horizontalTagTextList[i].transform.parent.position.x, tileRenderer.bounds.min.y + delTileSize * 0.5f + i * delTileSize);
            if (imageInfo.size != 10)
                horizontalTagTextList[i].transform.parent.localScale = Vector3.one * delTileSize * 100 * numberTagScaleRatio / tagHeightPixels;
        }

        for (int i = 0; i < verticalTagTextList.Count; ++i)
        {
            verticalTagTextList[i].transform.parent.position = new Vector3(tileRenderer.bounds.min.x + delTileSize * 0.5f + i * delTileSize, verticalTagTextList[i].transform.parent.position.y);
            if (imageInfo.size != 10)
                verticalTagTextList[i].transform.parent.localScale = Vector3.one * delTileSize * 100 * numberTagScaleRatio / tagHeightPixels;
        }
    }

    /// <summary>
    /// Places labels 5, 10, ... every five tiles along the top edge and the left edge, making width
    /// / 5 - 1 and height / 5 - 1 of them. A width of 15 gives two labels (5 and 10), leaving the
    /// far edge unlabelled. A width of 17 also gives two, because integer division yields 3.
    /// </summary>
    void CreateGuideNumbers()
    {
        for (int i = 0; i < tileTexture2D.width / 5 - 1; i++)
        {
            GameObject guideNumber = Instantiate(guideNumberPrefab, board);
            guideNumber.transform.position = new Vector3(tileRenderer.bounds.min.x + (i + 1) * delTileSize * 5,
                                                 tileRenderer.bounds.max.y - 0.1f);
            guideNumber.GetComponent<TextMesh>().text = ((i + 1) * 5).ToString();
            guideNumber.GetComponent<TextMesh>().color = guideNumberColor;
            guideNumber.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = tileRenderer.sortingOrder + 6;
            verticalGuideNumberList.Add(guideNumber);
        }

        for (int i = 0; i < tileTexture2D.height / 5 - 1; i++)
        {
            GameObject guideNumber = Instantiate(guideNumberPrefab, board);
            // Row labels count down from the top edge: label i sits (i + 1) * 5 tiles below
            // bounds.max.y, while tag rows count up from the bottom.
            guideNumber.transform.position = new Vector3(tileRenderer.bounds.min.x + 0.1f,
                                                 tileRenderer.bounds.max.y - (i + 1) * delTileSize * 5);
            guideNumber.GetComponent<TextMesh>().text = ((i + 1) * 5).ToString();
            guideNumber.GetComponent<TextMesh>().color = guideNumberColor;
            guideNumber.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = tileRenderer.sortingOrder + 6;
            horizontalGuideNumberList.Add(guideNumber);
        }
    }

    /// <summary>
    /// Shows guide numbers only while the board's x scale is not exactly 1, using exact float
    /// equality, and hides them otherwise. When shown, they follow the board along one axis but are
    /// pinned to cornerMax.y (column labels) or cornerMin.x (row labels) on the other, not to the
    /// board's own edge.
    /// </summary>
    void SetGuideNumberPos()
    {
        for (int i = 0; i < verticalGuideNumberList.Count; ++i)
        {
            if (tileRenderer.transform.localScale.x == 1f)
            {
                verticalGuideNumberList[i].gameObject.SetActive(false);
                continue;
            }

            verticalGuideNumberList[i].gameObject.SetActive(true);
            verticalGuideNumberList[i].transform.position = new Vector3(tileRenderer.bounds.min.x + (i + 1) * delTileSize * 5,
                                                                        cornerMax.y - 0.1f);
        }

        for (int i = 0; i < horizontalGuideNumberList.Count; ++i)
        {
            if (tileRenderer.transform.localScale.x == 1f)
            {
                horizontalGuideNumberList[i].gameObject.SetActive(false);
                continue;
            }

            horizontalGuideNumberList[i].gameObject.SetActive(true);
            horizontalGuideNumberList[i].transform.position = new Vector3(cornerMin.x + 0.1f,
                                                                          tileRenderer.bounds.max.y - (i + 1) * delTileSize * 5);
        }
    }

    /// <summary>
    /// Both lines come from linePrefab. SetFocusLineTransform activates and places them, so it
    /// needs them to exist first.
    /// </summary>
    void CreateFocusLine()
    {
        horizontalFocusLine = Instantiate(linePrefab, board).transform;
        horizontalFocusLine.GetComponent<SpriteRenderer>().color = focusLineColor;
        horizontalFocusLine.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 3;

        verticalFocusLine = Instantiate(linePrefab, board).transform;
        verticalFocusLine.GetComponent<SpriteRenderer>().color = focusLineColor;
        verticalFocusLine.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 3;
    }

    /// <summary>
    /// indexOnBoard holds [column, row] and needs at least two entries. The horizontal line spans
    /// delBoardPixelSizeX and is one tile thick, and the vertical line mirrors it. Only the tags of
    /// the focused row and column get selectedTagColor; all others are reset to tagColor, so an
    /// index outside the lists leaves every tag unhighlighted.
    /// </summary>
    void SetFocusLineTransform(int[] indexOnBoard)
    {
        horizontalFocusLine.gameObject.SetActive(true);
        horizontalFocusLine.position = new Vector3(tileRenderer.transform.position.x, tileRenderer.bounds.min.y + delTileSize * (indexOnBoard[1] + 0.5f));
        horizontalFocusLine.localScale = new Vector3(delBoardPixelSizeX, delTileSize * 100, 1.0f);

        verticalFocusLine.gameObject.SetActive(true);
        verticalFocusLine.position = new Vector3(tileRenderer.bounds.min.x + delTileSize * (indexOnBoard[0] + 0.5f), tileRenderer.transform.position.y);
        verticalFocusLine.localScale = new Vector3(delTileSize * 100, delBoardPixelSizeY, 1.0f);

        for (int i = 0; i < horizontalTagTextList.Count; ++i)
            if (i == indexOnBoard[1])
                horizontalTagTextList[i].transform.parent.GetComponent<SpriteRenderer>().color = selectedTagColor;
            else
                horizontalTagTextList[i].transform.parent.GetComponent<SpriteRenderer>().color = tagColor;

        for (int i = 0; i < verticalTagTextList.Count; ++i)
            if (i == indexOnBoard[0])
                verticalTagTextList[i].transform.parent.GetComponent<SpriteRenderer>().color = selectedTagColor;
            else
                verticalTagTextList[i].transform.parent.GetComponent<SpriteRenderer>().color = tagColor;
    }

    /// <summary>
    /// Builds a translucent fill plus four outline bars, all from linePrefab, with the outlines one
    /// sorting step above the fill. They are only created here and are placed elsewhere.
    /// </summary>
    void CreateSelectionArea()
    {
        selectionArea = Instantiate(linePrefab, board).transform;
        selectionArea.GetComponent<SpriteRenderer>().color = selectionAreaColor;
        selectionArea.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 4;

        selectionAreaOutLineLeft = Instantiate(linePrefab, board).transform;
        selectionAreaOutLineLeft.GetComponent<SpriteRenderer>().color = selectionAreaOutlineColor;
        selectionAreaOutLineLeft.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 5;

        selectionAreaOutLineTop = Instantiate(linePrefab, board).transform;
        selectionAreaOutLineTop.GetComponent<SpriteRenderer>().color = selectionAreaOutlineColor;
        selectionAreaOutLineTop.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 5;

        selectionAreaOutLineRight = Instantiate(linePrefab, board).transform;
        selectionAreaOutLineRight.GetComponent<SpriteRenderer>().color = selectionAreaOutlineColor;
        selectionAreaOutLineRight.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 5;

        selectionAreaOutLineBottom = Instantiate(linePrefab, board).transform;
        selectionAreaOutLineBottom.GetComponent<SpriteRenderer>().color = selectionAreaOutlineColor;
        selectionAreaOutLineBottom.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 5;
    }

    /// <summary>
    /// Converts three screen points to world space: the left edge at the banner height, the
    /// top-left corner and the bottom-right corner. Each mask is centred on the rectangle it covers
    /// and scaled to twice that rectangle's extent. The board mask spans from the board's left edge
    /// to the screen's right edge and from the banner line up to cornerMax.y. The row-tag mask
    /// covers the screen's left edge to cornerMin.x over the same height. The column-tag mask
    /// covers the board mask's width range from cornerMax.y to the screen top.
    /// </summary>
    void SetMask()
    {
        Vector3 analysisMPosition = Camera.main.ScreenToWorldPoint(new Vector2(0.0f, Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y)));
        Vector3 boardMPosition = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, Screen.height));
        Vector3 maxMPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f));

        boardMask.position = new Vector3((tileRenderer.bounds.min.x + maxMPosition.x) / 2, (cornerMax.y + analysisMPosition.y) * 0.5f);
        // Shifts the mask 1 unit along its local -z before its size is set.
        boardMask.Translate(0.0f, 0.0f, -1f);
        // The 0.03 pad is added before doubling, so the board mask ends up 0.06 larger on each
        // axis than the area it covers.
        boardMask.localScale = new Vector3((maxMPosition.x - tileRenderer.bounds.min.x) + 0.03f, (cornerMax.y - analysisMPosition.y) + 0.03f) * 2;
        // Children are re-masked only after the transform is final, so they pick up the new
        // position and size.
        boardMask.GetComponent<Mask>().ApplyMaskToChildren();

        horizontalTagMask.position = new Vector3((cornerMin.x + boardMPosition.x) * 0.5f, (cornerMax.y + analysisMPosition.y) * 0.5f);
        horizontalTagMask.Translate(0.0f, 0.0f, -1f);
        horizontalTagMask.localScale = new Vector3(cornerMin.x - boardMPosition.x, cornerMax.y - analysisMPosition.y) * 2;
        horizontalTagMask.GetComponent<Mask>().ApplyMaskToChildren();

        verticalTagMask.position = new Vector3((tileRenderer.bounds.min.x + maxMPosition.x) / 2, (boardMPosition.y + cornerMax.y) * 0.5f);
        verticalTagMask.Translate(0.0f, 0.0f, -1f);
        verticalTagMask.localScale = new Vector3((maxMPosition.x - tileRenderer.bounds.min.x), boardMPosition.y - cornerMax.y) * 2;
        verticalTagMask.GetComponent<Mask>().ApplyMaskToChildren();

        ReleaseTouchProc();        
    }

    void SetMagnify()
    {
        // A larger imageInfo.size shrinks the view. For example, size 10 on a 1080x1920 screen
        // gives 5 * 1080 / (10 * 1920) = 0.28125.
        magnifyCamera.orthographicSize = 5f * Screen.width / (imageInfo.size * (float)Screen.height);
        // The child spans three tiles plus size * 0.01 - 0.1. Size 10 gives exactly 3 *
        // delTileSize, and size 20 adds 0.1.
        magnifyCamera.transform.GetChild(0).localScale = Vector3.one * ((3 * delTileSize) + (imageInfo.size * 0.01f) - 0.1f);
        magnifyCamera.transform.position = new Vector3(tileRenderer.transform.position.x, tileRenderer.transform.position.y, magnifyCamera.transform.position.z);
        magnifyCamera.transform.GetChild(0).GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = tileRenderer.sortingOrder + 8;
    }

    void SetMagnifyPosition(Vector3 pos)
    {
        // The camera's own z is kept, so only x and y follow pos.
        magnifyCamera.transform.position = new Vector3(pos.x, pos.y, magnifyCamera.transform.position.z);
    }

    /// <summary>
    /// Restores tile states saved in PlayerPrefs as one digit per tile in column-major order: tile
    /// (i, j) is character i * rows + j, so on a 5-row board tile (2, 3) reads character 13. A
    /// single-cell grid (gridByCellCount of 1,1) is keyed by ImageKey alone, while any other grid
    /// uses ImageKey_GridIndex, so each cell saves separately. If the key is missing, nothing
    /// changes. Fill, TileTag.x and 3 repaint their tiles; any other value only sets tileChecker.
    /// </summary>
    void LoadPlayData()
    {
        if (imageInfo.gridByCellCount.Equals(Vector2.one))
        {
            if (PlayerPrefs.HasKey(Singleton<GameManager>.Instance.ImageKey.ToString()))
            {
                string data = PlayerPrefs.GetString(Singleton<GameManager>.Instance.ImageKey.ToString());
                for (int i = 0; i < tileChecker.GetLength(0); ++i)
                    for (int j = 0; j < tileChecker.GetLength(1); ++j)
                    {
                        // Each character is parsed on its own, so entries must be single digits
                        // and the string must hold at least columns × rows of them.
                        tileChecker[i, j] = int.Parse(data[i * tileChecker.GetLength(1) + j].ToString());

                        if (tileChecker[i, j] == (int)TileTag.fill)
                        {
                            // GetInt returns 0 for a missing key, so an unset LifeMode takes the
                            // non-life branch.
                            if (PlayerPrefs.GetInt("LifeMode") == 1)
                            {
                                // In life mode a saved fill is checked again against the solution.
                                // It is painted when the solution pixel is filled, and turned into
                                // a failure (3) costing one life when it is blank.
                                if (tileTexture2D.GetPixel(i, j).a != imageInfo.blankAlphaValue && tileTexture2D.GetPixel(i, j) != imageInfo.blankColorValue)
                                {
                                    // Finds the colour group whose first tile has a centre pixel
                                    // exactly equal to the solution colour, then paints a random
                                    // tile from that group, so the look can change between loads.
                                    // If no group matches, the tile is left unpainted.
                                    for (int index = 0; index < colorTileList.Count; ++index)
                                        if (colorTileList[index][0].GetPixel(colorTileList[index][0].width / 2, colorTileList[index][0].height / 2) == tileTexture2D.GetPixel(i, j))
                                        {
                                            tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[index][Random.Range(0, colorTileList[index].Count)].GetPixels());
                                            break;
                                        }
                                }
                                else
                                {
                                    // The tile is stored as 3 so that any later save keeps it as a
                                    // failure.
                                    tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels());
                                    tileChecker[i, j] = 3;
                                    --life;
                                }
                            }
                            else
                            {
                                // Outside life mode the colour comes from nonLifeTileTexture2D,
                                // and a fill is never checked against the solution.
                                for (int index = 0; index < colorTileList.Count; ++index)
                                    if (colorTileList[index][0].GetPixel(colorTileList[index][0].width / 2, colorTileList[index][0].height / 2) == nonLifeTileTexture2D.GetPixel(i, j))
                                    {
                                        tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[index][Random.Range(0, colorTileList[index].Count)].GetPixels());
                                        break;
                                    }
                            }
                        }
                        else if (tileChecker[i, j] == (int)TileTag.x)
                            tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, xTexture2D.GetPixels());
                        else if (tileChecker[i, j] == 3)
                        {
                            // Every saved failure costs one life again on reload, so life reflects
                            // earlier mistakes.
                            tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels());
                            --life;
                        }
                    }

                // Apply and CheckTiles run only when saved data was found.
                tileRenderer.sprite.texture.Apply();
                CheckTiles();
            }
        }
        else
        {
            // Same restore as above, but keyed per grid cell.
            if (PlayerPrefs.HasKey(Singleton<GameManager>.Instance.ImageKey + "_" + Singleton<GameManager>.Instance.GridIndex))
            {
                string data = PlayerPrefs.GetString(Singleton<GameManager>.Instance.ImageKey + "_" + Singleton<GameManager>.Instance.GridIndex);
                for (int i = 0; i < tileChecker.GetLength(0); ++i)
                    for (int j = 0; j < tileChecker.GetLength(1); ++j)
                    {
                        // Same single-digit, column-major layout as the single-cell branch.
                        tileChecker[i, j] = int.Parse(data[i * tileChecker.GetLength(1) + j].ToString());

                        if (tileChecker[i, j] == (int)TileTag.fill)
                        {
                            if (PlayerPrefs.GetInt("LifeMode") == 1)
                            {
                                if (tileTexture2D.GetPixel(i, j).a != imageInfo.blankAlphaValue && tileTexture2D.GetPixel(i, j) != imageInfo.blankColorValue)
                                {
                                    for (int index = 0; index < colorTileList.Count; ++index)
                                        if (colorTileList[index][0].GetPixel(colorTileList[index][0].width / 2, colorTileList[index][0].height / 2) == tileTexture2D.GetPixel(i, j))
                                        {
                                            tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[index][Random.Range(0, colorTileList[index].Count)].GetPixels());
                                            break;
                                        }
                                }
                                else
                                {
                                    tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels());
                                    tileChecker[i, j] = 3;
                                    --life;
                                }
                            }
                            else
                            {
                                for (int index = 0; index < colorTileList.Count; ++index)
                                    if (colorTileList[index][0].GetPixel(colorTileList[index][0].width / 2, colorTileList[index][0].height / 2) == nonLifeTileTexture2D.GetPixel(i, j))
                                    {
                                        tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[index][Random.Range(0, colorTileList[index].Count)].GetPixels());
                                        break;
                                    }
                            }
                        }
                        else if (tileChecker[i, j] == (int)TileTag.x)
                            tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, xTexture2D.GetPixels());
                        else if (tileChecker[i, j] == 3)
                        {
                            tileRenderer.sprite.texture.SetPixels(i * pixelsPerTile, j * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels());
                            --life;
                        }
                    }

                tileRenderer.sprite.texture.Apply();
                CheckTiles();
            }
        }
    }
}
