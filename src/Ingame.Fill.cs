/*
 * Turns one finished press on the puzzle board into tile edits. It reads the answer in
 * tileTexture2D (one pixel per tile), each tile's state in tileChecker and the PlayerPrefs
 * switches LifeMode and MapColor. It then paints pixelsPerTile-square blocks into the tileRenderer
 * sprite's texture and keeps tileChecker in step. initialTouchIndexOnBoard,
 * currentTouchIndexOnBoard and mouseDirection must describe the press before this runs. Life mode
 * paints only empty tiles and stops a line at the first blank-answer tile, costing a life;
 * otherwise a press toggles between filling and erasing. Fill presses end with CheckTiles, and
 * every path ends with one Apply.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Ingame : UIManager {
    /// <summary>
    /// Applies the result of one press-and-release to the board. isFillCheck picks paint (true) or
    /// X marking (false). mouseDirection picks a single tile (None) or a straight line from
    /// initialTouchIndexOnBoard toward currentTouchIndexOnBoard. tileChecker holds one state per
    /// tile: TileTag.none empty, fill filled, x marked with X, and 3 a wrong fill in life mode.
    /// Each change writes a pixelsPerTile by pixelsPerTile block into the tile texture at (index *
    /// pixelsPerTile). For example, with pixelsPerTile 10, tile (3, 2) covers pixels 30 to 39 by 20
    /// to 29.
    /// </summary>
    private void FillTileOnKeyUp (bool isFillCheck) {
        // Fill branch. Both modes paint empty tiles, but only the non-life rules can erase a fill
        // again.
        if (isFillCheck) {
            // None edits just the current tile. Every other case walks a straight run that stays
            // on the start tile's row (Left, Right) or column (Up, Down), whatever the current
            // tile's other coordinate is.
            switch (mouseDirection) {
                case MouseDirection.None:

                    // PlayerPrefs.GetInt returns 0 for a missing key, so unless LifeMode was saved
                    // as 1 the non-life rules further down apply.
                    if (PlayerPrefs.GetInt ("LifeMode") == 1) //life이면 fill 합니다. 또한 잘못 칠하면 life도 깎음
                    {
                        // In life mode only an empty tile reacts. A tile that is filled, marked X
                        // or tagged 3 is left as it is, so a single press can never take a fill
                        // back here.
                        if (tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] == (int)TileTag.none) {
                            // tileTexture2D is indexed by tile, not by pixel, so each of its
                            // pixels is the answer for one tile. A tile should stay empty when
                            // that pixel's alpha equals blankAlphaValue or its whole colour equals
                            // blankColorValue; either match counts.
                            if (tileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]).a ==
                                imageInfo.blankAlphaValue ||
                                tileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]) ==
                                imageInfo.blankColorValue) {
                                // Wrong fill: the fail image replaces the tile's block. SetPixels
                                // needs exactly pixelsPerTile × pixelsPerTile colours, so
                                // failTexture2D must be that size. With pixelsPerTile 12, tile (2,
                                // 5) starts at pixel (24, 60).
                                tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                    currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                    failTexture2D.GetPixels ());
                                // No branch of this method reads or changes a tile tagged 3, so a
                                // miss stays on the board through every later press.
                                tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = 3;
                                // Each wrong tile costs exactly one life.
                                life--;
                                // Leaves the switch before the fill tag below is set. CheckTiles
                                // and Apply still run afterwards.
                                break;
                            } else {
                                // With MapColor 1, the answer pixel's colour decides which set of
                                // tile images is painted.
                                if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                {
                                    // Each colorTileList entry is a list of image variants that
                                    // share one colour. The entries are searched in order.
                                    for (int i = 0; i < colorTileList.Count; i++) {
                                        // The key of a set is the centre pixel of its first image,
                                        // e.g. pixel (5, 5) for a 10 × 10 image. It must equal the
                                        // tile's answer colour.
                                        if (colorTileList[i][0].GetPixel (colorTileList[i][0].width / 2,
                                                colorTileList[i][0].height / 2) == tileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1])) {
                                            // The int overload of Random.Range excludes its upper
                                            // bound, so any variant from 0 to Count - 1 can be
                                            // drawn. Repeated fills of one colour may therefore
                                            // differ.
                                            tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                                currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                colorTileList[i][Random.Range (0, colorTileList[i].Count)].GetPixels ());
                                            // The first matching set wins, so a later set with the
                                            // same key colour is never used.
                                            break;
                                        }
                                    }
                                } else {
                                    // On single-colour maps any image from oneColorTileList is
                                    // drawn, and the answer colour is not consulted.
                                    tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                        currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                }

                                // The answer was not blank, so this is a correct fill and the tile
                                // is tagged fill.
                                tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = (int)TileTag.fill;
                            }
                        }
                    } else {
                        //칠해있지 않은 상태
                        if (tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] == (int)TileTag.none) {
                            // Outside life mode a blank-answer tile is still painted, and no life
                            // is lost. Its answer pixel is blank, so the colour key comes from
                            // nonLifeTileTexture2D at the same tile instead.
                            if (tileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]).a ==
                                imageInfo.blankAlphaValue ||
                                tileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]) ==
                                imageInfo.blankColorValue) {
                                // Same set lookup as in life mode, but keyed on
                                // nonLifeTileTexture2D.
                                if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                {
                                    // Searches the sets in order for one whose first image's
                                    // centre pixel equals nonLifeTileTexture2D at this tile.
                                    for (int i = 0; i < colorTileList.Count; i++) {
                                        if (colorTileList[i][0].GetPixel (colorTileList[i][0].width / 2,
                                                colorTileList[i][0].height / 2) == nonLifeTileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1])) {
                                            // A random variant of the matched set is written to
                                            // this tile's block.
                                            tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                                currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                colorTileList[i][Random.Range (0, colorTileList[i].Count)].GetPixels ());
                                            // Stops at the first matching set.
                                            break;
                                        }
                                    }
                                } else {
                                    // On single-colour maps the colour key is not needed, so a
                                    // random plain tile image is drawn.
                                    tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                        currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                }

                                // A fill on a blank-answer tile is tagged exactly like a correct
                                // one. A second press on it therefore erases it the same way.
                                tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = (int)TileTag.fill;
                            } else {
                                // The answer is not blank, so the colour key is read from
                                // tileTexture2D, as in life mode.
                                if (PlayerPrefs.GetInt ("MapColor") == 1) {
                                    for (int i = 0; i < colorTileList.Count; i++) {
                                        // Compares each set's key colour with the tile's answer
                                        // pixel.
                                        if (colorTileList[i][0].GetPixel (colorTileList[i][0].width / 2,
                                                colorTileList[i][0].height / 2) == tileTexture2D.GetPixel (currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1])) {
                                            // Paints a random variant of the first matching set.
                                            tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                                currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                colorTileList[i][Random.Range (0, colorTileList[i].Count)].GetPixels ());
                                            // Ends the search at the first match.
                                            break;
                                        }
                                    }
                                } else {
                                    // On single-colour maps any plain tile image is used.
                                    tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                        currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                }

                                // A correct fill, tagged fill.
                                tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = (int)TileTag.fill;
                            }
                        }
                        //칠해져 있는 상태
                        else if (tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] == (int)TileTag.fill) {
                            // A press on a filled tile clears it: transparentTexture2D wipes the
                            // block and the tag goes back to none. X and miss tiles fail both
                            // tests and stay unchanged.
                            tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                                currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                transparentTexture2D.GetPixels ());
                            tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = (int)TileTag.none;
                        }
                    }
                    // Ends the single-tile case. The run cases apply the same per-tile rules to
                    // every tile along a line.
                    break;
                // Left walks the start row from the start column toward lower column indices.
                case MouseDirection.Left:
                    // Life-mode run: empty tiles are filled one by one until the first wrong one.
                    if (PlayerPrefs.GetInt ("LifeMode") == 1) //life이면 fill 합니다. 또한 잘못 칠하면 life도 깎음
                    {
                        // A current column of -100 marks a drag past the left edge, and the run
                        // then goes to column 0. If the current column is right of the start, the
                        // body never runs. Start 6, current 3 visits 6, 5, 4, 3.
                        for (int i = initialTouchIndexOnBoard[0];
                            i >= (currentTouchIndexOnBoard[0] == -100 ? 0 : currentTouchIndexOnBoard[0]);
                            i--) {
                            // Only empty tiles change. Filled, X and miss tiles along the run are
                            // passed over without ending the run.
                            if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.none) {
                                // Same blank test as the single-tile case, taken at (i, start row)
                                // of the answer texture.
                                if (tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]) == imageInfo.blankColorValue) {
                                    // Wrong tile. The block origin is (i * pixelsPerTile, row *
                                    // pixelsPerTile); with pixelsPerTile 8, tile (4, 1) starts at
                                    // (32, 8).
                                    tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                        initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        failTexture2D.GetPixels ());
                                    // Tags the miss, so no later press touches this tile again.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = 3;
                                    // One life lost for this tile.
                                    life--;
                                    // break leaves the for loop, so the run stops at the first
                                    // wrong tile. Start 6 to 3 with a blank answer at 4 paints 6
                                    // and 5, fails 4 and leaves 3 untouched, costing exactly one
                                    // life.
                                    break;
                                } else {
                                    // Correct tile: the colour is chosen from the answer pixel on
                                    // coloured maps.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Finds the colour set whose first image's centre pixel
                                        // equals the answer at (i, start row).
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1])) {
                                                // Paints a random variant of that set at column i of
                                                // the start row.
                                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // Leaves only the set search; the walk along the row
                                                // continues.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                            initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Each correct tile is tagged as soon as it is painted. Tiles
                                    // filled before a wrong one stay filled after the break.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.fill;
                                }
                            }
                        }
                    } else //non life면 칠하고, 칠해진거면 색을 취소.
                    {
                        // noEmptyTile stays true only if the line held no empty tile. Then the
                        // second loop clears the line instead. So a line with any gap gets filled,
                        // and a fully painted line gets erased.
                        bool noEmptyTile = true;
                        // First pass: every empty tile in the run is filled, including
                        // blank-answer ones. Nothing ends this pass early.
                        for (int i = initialTouchIndexOnBoard[0];
                            i >= (currentTouchIndexOnBoard[0] == -100 ? 0 : currentTouchIndexOnBoard[0]);
                            i--) {
                            // Tiles that are already filled or marked X do not count as empty and
                            // are skipped.
                            if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.none) {
                                // For a blank answer, the colour key comes from
                                // nonLifeTileTexture2D.
                                if (tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]) == imageInfo.blankColorValue) {
                                    // On coloured maps the set is chosen by that key colour.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Set search keyed on nonLifeTileTexture2D at (i, start
                                        // row).
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == nonLifeTileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1])) {
                                                // Paints a random variant of the matched set.
                                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // Stops the set search at the first match.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                            initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill even though the answer is blank, since this mode
                                    // has no penalty.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.fill;
                                } else {
                                    // For a non-blank answer, the colour key comes from
                                    // tileTexture2D.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets for one whose key equals the answer
                                        // colour at this tile.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1])) {
                                                // Paints a random variant of that set.
                                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // Stops at the first matching set.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                            initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // A correct fill, tagged fill.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.fill;
                                }

                                // Any empty tile in the run, blank answer or not, turns this press
                                // into a fill pass.
                                noEmptyTile = false;
                            }
                        }

                        if (noEmptyTile) {
                            // Second pass over the same range. Only fill tags are cleared, so X
                            // marks survive. Columns 5, 4, 3 tagged fill, x, fill hold no empty
                            // tile, so 5 and 3 are erased and 4 keeps its X.
                            for (int i = initialTouchIndexOnBoard[0];
                                i >= (currentTouchIndexOnBoard[0] == -100 ? 0 : currentTouchIndexOnBoard[0]);
                                i--) {

                                //칠해져 있는 상태
                                if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.fill) {
                                    // Wipes the block with transparent pixels.
                                    tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                        initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        transparentTexture2D.GetPixels ());
                                    // The tile is back to empty and can be filled again.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.none;
                                }
                            }
                        }
                    }
                    // Ends the Left case.
                    break;
                // Right mirrors Left, with the column index rising.
                case MouseDirection.Right:
                    // Life-mode run to the right; it stops at the first wrong tile.
                    if (PlayerPrefs.GetInt ("LifeMode") == 1) //life이면 fill 합니다. 또한 잘못 칠하면 life도 깎음
                    {
                        // A current column of 100 marks a drag past the right edge. The run then
                        // ends at tileTexture2D.width - 1, the last column, because that texture
                        // holds one pixel per tile. On a 10-column board, start 2, current 100
                        // visits 2 to 9.
                        for (int i = initialTouchIndexOnBoard[0];
                            i <= (currentTouchIndexOnBoard[0] == 100 ? tileTexture2D.width - 1 : currentTouchIndexOnBoard[0]);
                            i++) {
                            // Only empty tiles are tested and changed.
                            if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.none) {
                                // Blank test on the answer pixel at (i, start row).
                                if (tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]) == imageInfo.blankColorValue) {
                                    // Fail image on a wrong tile. With pixelsPerTile 10, tile (7,
                                    // 0) starts at pixel (70, 0).
                                    tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                        initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        failTexture2D.GetPixels ());
                                    // Miss tag; this tile is now out of play.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = 3;
                                    // One life per wrong tile.
                                    life--;
                                    // Stops the run, so tiles further right keep their current
                                    // tags.
                                    break;
                                } else {
                                    // Correct tile: on coloured maps the colour is chosen from the
                                    // answer.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Set search keyed on tileTexture2D at this tile.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1])) {
                                                // Random variant of the matched set.
                                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // Stops at the first match.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                            initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill as it is painted.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.fill;
                                }
                            }
                        }
                    } else //non life면 칠하고, 칠해진거면 색을 취소.
                    {
                        // Same fill-then-erase rule as Left, walking right. The flag stays true
                        // only if no empty tile was found.
                        bool noEmptyTile = true;
                        // First pass: fills every empty tile up to the current column, or up to
                        // the last column on 100.
                        for (int i = initialTouchIndexOnBoard[0];
                            i <= (currentTouchIndexOnBoard[0] == 100 ? tileTexture2D.width - 1 : currentTouchIndexOnBoard[0]);
                            i++) {
                            // Only empty tiles are filled and clear the flag.
                            if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.none) {
                                // For a blank answer, the colour is keyed from
                                // nonLifeTileTexture2D.
                                if (tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1]) == imageInfo.blankColorValue) {
                                    // On coloured maps the set is found by that key.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets in order.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == nonLifeTileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1])) {
                                                // Paints the matched set's random variant.
                                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                            initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill with no life lost.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.fill;
                                } else {
                                    // For a non-blank answer, the colour is keyed from
                                    // tileTexture2D.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets for the answer colour.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (i, initialTouchIndexOnBoard[1])) {
                                                // Paints a random variant.
                                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                            initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.fill;
                                }

                                // A fill pass happened, so the erase pass below is skipped.
                                noEmptyTile = false;
                            }
                        }

                        // Reached only when every tile in the run was already non-empty.
                        if (noEmptyTile) {
                            // Same range as the first pass; only fill tags are cleared, so X marks
                            // stay.
                            for (int i = initialTouchIndexOnBoard[0];
                                i <= (currentTouchIndexOnBoard[0] == 100 ? tileTexture2D.width - 1 : currentTouchIndexOnBoard[0]);
                                i++) {

                                //칠해져 있는 상태
                                if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.fill) {
                                    // Wipes the block.
                                    tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                        initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        transparentTexture2D.GetPixels ());
                                    // Back to empty.
                                    tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.none;
                                }
                            }
                        }
                    }
                    // Ends the Right case.
                    break;
                // Up keeps the start column and steps the row index upward.
                case MouseDirection.Up:
                    // Life-mode run upward; it stops at the first wrong tile.
                    if (PlayerPrefs.GetInt ("LifeMode") == 1) //life이면 fill 합니다. 또한 잘못 칠하면 life도 깎음
                    {
                        // A current row of 100 sends the run to tileTexture2D.height - 1, the
                        // highest row index. Start 1, current 4 visits rows 1 to 4.
                        for (int i = initialTouchIndexOnBoard[1];
                            i <= (currentTouchIndexOnBoard[1] == 100 ? tileTexture2D.height - 1 : currentTouchIndexOnBoard[1]);
                            i++) {
                            // Only empty tiles in the column react.
                            if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.none) {
                                // Blank test on the answer at (start column, i).
                                if (tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i) == imageInfo.blankColorValue) {
                                    // Wrong tile. With pixelsPerTile 16, tile (3, 5) starts at
                                    // pixel (48, 80).
                                    tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                        i * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels ());
                                    // Miss tag.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = 3;
                                    // One life lost.
                                    life--;
                                    // Ends the run at this row, so higher rows are untouched.
                                    break;
                                } else {
                                    // Correct tile: on coloured maps the colour comes from the
                                    // answer.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Set search keyed on tileTexture2D at (start column, i).
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i)) {
                                                // Paints a random variant of the matched set.
                                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                            i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill as it is painted.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.fill;
                                }
                            }
                        }
                    } else //non life면 칠하고, 칠해진거면 색을 취소.
                    {
                        // Fill-then-erase rule along the column, walking up.
                        bool noEmptyTile = true;
                        // First pass over rows from the start up to the current row, or up to the
                        // top row on 100.
                        for (int i = initialTouchIndexOnBoard[1];
                            i <= (currentTouchIndexOnBoard[1] == 100 ? tileTexture2D.height - 1 : currentTouchIndexOnBoard[1]);
                            i++) {
                            // Each empty tile is filled and clears the flag.
                            if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.none) {
                                // For a blank answer, the colour is keyed from
                                // nonLifeTileTexture2D.
                                if (tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i) == imageInfo.blankColorValue) {
                                    // On coloured maps the set is matched by that key.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets in order.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == nonLifeTileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i)) {
                                                // Paints a random variant.
                                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                            i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill with no penalty.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.fill;
                                } else {
                                    // For a non-blank answer, the colour is keyed from
                                    // tileTexture2D.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets for the answer colour.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i)) {
                                                // Paints a random variant.
                                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                            i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.fill;
                                }

                                // At least one empty tile was filled, so nothing is erased.
                                noEmptyTile = false;
                            }
                        }

                        // Erase pass, only for a column run with no empty tile.
                        if (noEmptyTile) {
                            // Same rows again; X marks in the column survive.
                            for (int i = initialTouchIndexOnBoard[1];
                                i <= (currentTouchIndexOnBoard[1] == 100 ? tileTexture2D.height - 1 : currentTouchIndexOnBoard[1]);
                                i++) {

                                //칠해져 있는 상태
                                if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.fill) {
                                    // Clears the block.
                                    tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                        i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        transparentTexture2D.GetPixels ());
                                    // Back to empty.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.none;
                                }
                            }
                        }
                    }
                    // Ends the Up case.
                    break;
                // Down keeps the start column and steps the row index downward.
                case MouseDirection.Down:
                    // Life-mode run downward; it stops at the first wrong tile.
                    if (PlayerPrefs.GetInt ("LifeMode") == 1) //life이면 fill 합니다. 또한 잘못 칠하면 life도 깎음
                    {
                        // A current row of -100 runs the line down to row 0. Start 7, current -100
                        // visits rows 7 down to 0.
                        for (int i = initialTouchIndexOnBoard[1];
                            i >= (currentTouchIndexOnBoard[1] == -100 ? 0 : currentTouchIndexOnBoard[1]);
                            i--) {
                            // Only empty tiles in the column react.
                            if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.none) {
                                // Blank test on the answer at (start column, i).
                                if (tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i) == imageInfo.blankColorValue) {
                                    // Fail image at the wrong tile's block.
                                    tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                        i * pixelsPerTile, pixelsPerTile, pixelsPerTile, failTexture2D.GetPixels ());
                                    // Miss tag.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = 3;
                                    // One life lost.
                                    life--;
                                    // Stops the run, so lower rows keep their tags.
                                    break;
                                } else {
                                    // Correct tile: on coloured maps the colour comes from the
                                    // answer.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Set search keyed on tileTexture2D.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i)) {
                                                // Paints a random variant.
                                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                            i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.fill;
                                }
                            }
                        }
                    } else {
                        // Fill-then-erase rule walking down; the flag stays true only when the run
                        // had no empty tile.
                        bool noEmptyTile = true;
                        // First pass from the start row down to the current row, or to row 0 on
                        // -100.
                        for (int i = initialTouchIndexOnBoard[1];
                            i >= (currentTouchIndexOnBoard[1] == -100 ? 0 : currentTouchIndexOnBoard[1]);
                            i--) {
                            // Each empty tile is filled and clears the flag.
                            if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.none) {
                                // For a blank answer, the colour is keyed from
                                // nonLifeTileTexture2D.
                                if (tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i).a == imageInfo.blankAlphaValue ||
                                    tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i) == imageInfo.blankColorValue) {
                                    // On coloured maps the set is matched by that key.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets in order.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == nonLifeTileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i)) {
                                                // Paints a random variant.
                                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                            i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill with no life lost.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.fill;
                                } else {
                                    // For a non-blank answer, the colour is keyed from
                                    // tileTexture2D.
                                    if (PlayerPrefs.GetInt ("MapColor") == 1) //다양한 색이 있는 맵인지 체크
                                    {
                                        // Searches the sets for the answer colour.
                                        for (int j = 0; j < colorTileList.Count; j++) {
                                            if (colorTileList[j][0].GetPixel (colorTileList[j][0].width / 2,
                                                    colorTileList[j][0].height / 2) == tileTexture2D.GetPixel (initialTouchIndexOnBoard[0], i)) {
                                                // Paints a random variant.
                                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                                    colorTileList[j][Random.Range (0, colorTileList[j].Count)].GetPixels ());
                                                // First match wins.
                                                break;
                                            }
                                        }
                                    } else {
                                        // On single-colour maps a random plain image is used.
                                        tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                            i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                            oneColorTileList[Random.Range (0, oneColorTileList.Count)].GetPixels ());
                                    }

                                    // Tagged fill.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.fill;
                                }

                                // A fill pass happened, so the erase pass is skipped.
                                noEmptyTile = false;
                            }
                        }

                        // Erase only when the whole run was already non-empty.
                        if (noEmptyTile) {
                            // Same rows again; X marks stay.
                            for (int i = initialTouchIndexOnBoard[1];
                                i >= (currentTouchIndexOnBoard[1] == -100 ? 0 : currentTouchIndexOnBoard[1]);
                                i--) {

                                //칠해져 있는 상태
                                if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.fill) {
                                    // Clears the block.
                                    tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                        i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                        transparentTexture2D.GetPixels ());
                                    // Back to empty.
                                    tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.none;
                                }
                            }
                        }
                    }
                    // Ends the Down case.
                    break;
            }
            // CheckTiles runs after every fill-mode press, including one that only erased or hit a
            // wrong tile. X-mode presses never call it.
            CheckTiles ();
        } else {
            // X mode places and removes X marks only. Filled and miss tiles never change, no life
            // is lost, and the answer texture is never read.
            switch (mouseDirection) {
                // A single press toggles one tile.
                case MouseDirection.None:
                    // An empty tile gets an X; an X goes back to empty; filled and miss tiles
                    // ignore the press.
                    if (tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] == (int)TileTag.none) {
                        // xTexture2D must hold pixelsPerTile × pixelsPerTile pixels for SetPixels.
                        tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                            currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                            xTexture2D.GetPixels ());
                        // Tag x marks the tile as ruled out.
                        tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = (int)TileTag.x;
                    } else if (tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] == (int)TileTag.x) {
                        // An existing X is wiped to transparent.
                        tileRenderer.sprite.texture.SetPixels (currentTouchIndexOnBoard[0] * pixelsPerTile,
                            currentTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                            transparentTexture2D.GetPixels ());
                        // Back to empty.
                        tileChecker[currentTouchIndexOnBoard[0], currentTouchIndexOnBoard[1]] = (int)TileTag.none;
                    }
                    // Ends the single-tile X case.
                    break;
                case MouseDirection.Left:
                    // noEmptyTileLeft stays true only if the line had no empty tile. Then its
                    // X marks are removed instead, so dragging over a fully marked line erases it.
                    bool noEmptyTileLeft = true;
                    // Marks each empty tile from the start column down to the current column, or
                    // to 0 on -100. Columns 4, 3, 2 tagged none, fill, none become X, fill, X.
                    for (int i = initialTouchIndexOnBoard[0];
                        i >= (currentTouchIndexOnBoard[0] == -100 ? 0 : currentTouchIndexOnBoard[0]);
                        i--) {
                        // Only empty tiles get marked; filled tiles keep their paint.
                        if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.none) {
                            // X image at column i of the start row.
                            tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                xTexture2D.GetPixels ());
                            tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.x;
                            // Any newly marked tile rules out the clearing pass.
                            noEmptyTileLeft = false;
                        }
                    }

                    if (noEmptyTileLeft) {
                        // Only X tags are cleared, so filled tiles inside the run stay painted.
                        for (int i = initialTouchIndexOnBoard[0];
                            i >= (currentTouchIndexOnBoard[0] == -100 ? 0 : currentTouchIndexOnBoard[0]);
                            i--) {
                            if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.x) {
                                // Wipes the X block.
                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                    transparentTexture2D.GetPixels ());
                                // Back to empty.
                                tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.none;
                            }
                        }
                    }
                    // Ends the Left X case.
                    break;
                case MouseDirection.Right:
                    // Same mark-or-clear rule as Left, walking right.
                    bool noEmptyTileRight = true;
                    // Ends at width - 1 when the current column is 100.
                    for (int i = initialTouchIndexOnBoard[0];
                        i <= (currentTouchIndexOnBoard[0] == 100 ? tileTexture2D.width - 1 : currentTouchIndexOnBoard[0]);
                        i++) {
                        // Only empty tiles are marked.
                        if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.none) {
                            // Draws the X.
                            tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                xTexture2D.GetPixels ());
                            // Tags it x.
                            tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.x;
                            // A mark was placed, so no clearing.
                            noEmptyTileRight = false;
                        }
                    }

                    // Clears only when the run held no empty tile.
                    if (noEmptyTileRight) {
                        // Same range; filled tiles are kept.
                        for (int i = initialTouchIndexOnBoard[0];
                            i <= (currentTouchIndexOnBoard[0] == 100 ? tileTexture2D.width - 1 : currentTouchIndexOnBoard[0]);
                            i++) {
                            if (tileChecker[i, initialTouchIndexOnBoard[1]] == (int)TileTag.x) {
                                // Wipes the X.
                                tileRenderer.sprite.texture.SetPixels (i * pixelsPerTile,
                                    initialTouchIndexOnBoard[1] * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                    transparentTexture2D.GetPixels ());
                                // Back to empty.
                                tileChecker[i, initialTouchIndexOnBoard[1]] = (int)TileTag.none;
                            }
                        }
                    }
                    // Ends the Right X case.
                    break;
                case MouseDirection.Up:
                    // Mark-or-clear along the start column, walking up.
                    bool noEmptyTileUp = true;
                    // Runs up to height - 1 when the current row is 100. Start 2, current 4 visits
                    // rows 2, 3 and 4.
                    for (int i = initialTouchIndexOnBoard[1];
                        i <= (currentTouchIndexOnBoard[1] == 100 ? tileTexture2D.height - 1 : currentTouchIndexOnBoard[1]);
                        i++) {
                        // Only empty tiles are marked.
                        if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.none) {
                            // Draws the X at (start column, i).
                            tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                i * pixelsPerTile, pixelsPerTile, pixelsPerTile, xTexture2D.GetPixels ());
                            // Tags it x.
                            tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.x;
                            // A mark was placed, so no clearing.
                            noEmptyTileUp = false;
                        }
                    }

                    // Clears only when the column run held no empty tile.
                    if (noEmptyTileUp) {
                        // Same rows again.
                        for (int i = initialTouchIndexOnBoard[1];
                            i <= (currentTouchIndexOnBoard[1] == 100 ? tileTexture2D.height - 1 : currentTouchIndexOnBoard[1]);
                            i++) {
                            // Only X tags are removed; fills stay.
                            if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.x) {
                                // Wipes the X.
                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                    transparentTexture2D.GetPixels ());
                                // Back to empty.
                                tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.none;
                            }
                        }
                    }
                    // Ends the Up X case.
                    break;
                case MouseDirection.Down:
                    // Mark-or-clear walking down the start column.
                    bool noEmptyTileDown = true;
                    // Runs down to row 0 when the current row is -100.
                    for (int i = initialTouchIndexOnBoard[1];
                        i >= (currentTouchIndexOnBoard[1] == -100 ? 0 : currentTouchIndexOnBoard[1]);
                        i--) {
                        // Only empty tiles are marked.
                        if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.none) {
                            // Draws the X.
                            tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                xTexture2D.GetPixels ());
                            // Tags it x.
                            tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.x;
                            // A mark was placed, so no clearing.
                            noEmptyTileDown = false;
                        }
                    }

                    // Clears only when no empty tile was found.
                    if (noEmptyTileDown) {
                        // Same rows again.
                        for (int i = initialTouchIndexOnBoard[1];
                            i >= (currentTouchIndexOnBoard[1] == -100 ? 0 : currentTouchIndexOnBoard[1]);
                            i--) {
                            // Only X tags are removed.
                            if (tileChecker[initialTouchIndexOnBoard[0], i] == (int)TileTag.x) {
                                // Wipes the X.
                                tileRenderer.sprite.texture.SetPixels (initialTouchIndexOnBoard[0] * pixelsPerTile,
                                    i * pixelsPerTile, pixelsPerTile, pixelsPerTile,
                                    transparentTexture2D.GetPixels ());
                                // Back to empty.
                                tileChecker[initialTouchIndexOnBoard[0], i] = (int)TileTag.none;
                            }
                        }
                    }
                    // Ends the Down X case.
                    break;
            }
        }

        // SetPixels only changes the texture's CPU-side copy. This single Apply uploads every
        // block written in this call so the sprite shows them, and it runs even when the press
        // changed nothing.
        tileRenderer.sprite.texture.Apply ();
    }
}
