/*
 * Rebuilds the row and column clue numbers of a nonogram-style board and detects when the puzzle
 * is solved. CheckTiles compares the pixels of tileTexture2D, tested against imageInfo's blank
 * alpha and blank color, with the player's marks in tileChecker. It writes the clues into the
 * horizontal and vertical tag texts, can paint X marks into the board sprite, saves progress to
 * PlayerPrefs, and on completion updates UserDatabase and schedules OpenSuccessBoard.
 * ReleaseTouchProc returns touch handling to idle, ClampBoard keeps the board covering the
 * cornerMin to cornerMax area, and ChangeTileColor repaints filled cells with tile art. Each board
 * cell is a pixelsPerTile square of the sprite texture, and the first index of tileChecker is the
 * column.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class Ingame : UIManager
{
    /// <summary>
    /// 그림판 정리
    /// </summary>
    private void CheckTiles()
    {
        // Each row and each column whose fill marks match the image exactly adds one. The count
        // reaches width plus height only when every line is solved, and that sum is the completion
        // test near the end of the method.
        int completeTagCount = 0; // 가로, 세로 완성된 줄 수 체크

        // Rows are scanned left to right. A pixel is part of the picture only when its alpha
        // differs from imageInfo.blankAlphaValue and its color differs from
        // imageInfo.blankColorValue; matching either blank value makes it background.
        for (int y = 0; y < tileTexture2D.height; y++)
        {
            // c holds the x where the current run of picture pixels began, or -1 while no run is
            // open. Each run's length becomes one clue number.
            int c = -1; // 검정 아닌 부분 시작 위치
            bool isTagAllTracking = true; // 해당 줄 완성 체크
            // Clearing first rebuilds the clue from scratch on every call, so numbers are appended
            // in run order from left to right, separated by spaces.
            horizontalTagTextList[y].text = string.Empty; // 가로 영역 수 초기화

            for (int x = 0; x < tileTexture2D.width; x++) // 특정 줄 체크 시작
            {
                if (tileTexture2D.GetPixel(x, y).a != imageInfo.blankAlphaValue && tileTexture2D.GetPixel(x, y) != imageInfo.blankColorValue) // 흰색 아닌 부분 색상 체크
                {
                    if (c == -1) // 검정 아닌 시작 부분
                    {
                        c = x;
                    }

                    // A run that reaches the last column has no background pixel after it to close
                    // it, so it is closed here and its length includes x. Example, width 5 with
                    // pixels background, picture, picture, background, picture: the run at 1–2
                    // closes at x=3 as 3-1=2, and the run starting at 4 closes here as 4-4+1=1,
                    // giving "2 1".
                    if (x == tileTexture2D.width - 1 && c != -1) // 줄 끝이고 c가 -1이 아닐 때
                    {
                        if (PlayerPrefs.GetInt("AutoCheck") == 1) // 오토체크 사용 중이면
                        {
                            bool bAutoChecked = true;

                            // The scan starts one cell before the run, or at c when the run begins
                            // at column 0, and ends at x. A cell passes if it is marked fill or is
                            // background. Only a picture cell not marked fill clears bAutoChecked,
                            // so the background cells at the ends always pass.
                            for (int i = c == 0 ? c : c - 1; i <= x; i++) // 시작부부 체크
                            {
                                if (tileChecker[i, y] == (int)TileTag.fill && ((tileTexture2D.GetPixel(i, y).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(i, y) == imageInfo.blankColorValue))) // 이쪽은 커넥에 빨강칸이 않걸림
                                {
                                    continue;
                                }
                                else if (tileChecker[i, y] == (int)TileTag.fill || (tileTexture2D.GetPixel(i, y).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(i, y) == imageInfo.blankColorValue)) // 이쪽은 칸자체가 없을 때
                                {
                                    continue;
                                }
                                else
                                {
                                    bAutoChecked = false; // 체크되지 않은 부분 발견
                                    break;
                                }
                            }

                            // When every cell of the run is filled, the number is wrapped in a
                            // Unity rich-text Color tag in tagNumberOffColor. This is the same
                            // tint used for solved lines, so the player can see which runs are
                            // done.
                            if (bAutoChecked == true)
                            {
                                if (horizontalTagTextList[y].text.Length == 0)
                                {
                                    // ColorUtility.ToHtmlStringRGBA returns the hex digits without
                                    // a leading '#'; the format string adds it.
                                    horizontalTagTextList[y].text = string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), (x - c + 1));
                                }
                                else
                                {
                                    horizontalTagTextList[y].text = string.Format("{0} <Color=#{1}>{2}</Color>",
                                                                                    horizontalTagTextList[y].text, ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), (x - c + 1));
                                }
                            }
                            else
                            {
                                if (horizontalTagTextList[y].text.Length == 0)
                                {
                                    horizontalTagTextList[y].text = string.Format("{0}", (x - c + 1));
                                }
                                else
                                {
                                    horizontalTagTextList[y].text = string.Format("{0} {1}",
                                                                                    horizontalTagTextList[y].text, (x - c + 1));
                                }
                            }
                        }
                        else
                        {
                            // With AutoCheck off, every run is written as a plain number, however
                            // many of its cells are filled.
                            if (horizontalTagTextList[y].text.Length == 0)
                            {
                                horizontalTagTextList[y].text = string.Format("{0}", (x - c + 1));
                            }
                            else
                            {
                                horizontalTagTextList[y].text = string.Format("{0} {1}",
                                                                                horizontalTagTextList[y].text, (x - c + 1));
                            }
                        }
                    }

                    // A picture cell that is not marked fill means this line is not solved yet.
                    if (tileChecker[x, y] != (int)TileTag.fill) // 덮어지거나 x 처리 않된 칸 체크
                    {
                        isTagAllTracking = false;
                    }
                }
                else // 흰색인 부분 체크
                {
                    // A background pixel closes an open run. The length leaves out x because x is
                    // background: a run starting at c=1 and closed at x=3 gives 2.
                    if (c != -1)
                    {
                        if (PlayerPrefs.GetInt("AutoCheck") == 1) // 오토 체크 사용 중일 때
                        {
                            bool bAutoChecked = true;

                            // This uses the same pass test as at the row end, but here the range
                            // ends on the background cell x, which always passes.
                            for (int i = c == 0 ? c : c - 1; i <= x; i++) // 시작부부 체크
                            {
                                if (tileChecker[i, y] == (int)TileTag.fill && ((tileTexture2D.GetPixel(i, y).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(i, y) == imageInfo.blankColorValue))) // 이쪽은 커넥에 빨강칸이 않걸림
                                {
                                    continue;
                                }
                                else if (tileChecker[i, y] == (int)TileTag.fill || (tileTexture2D.GetPixel(i, y).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(i, y) == imageInfo.blankColorValue)) // 이쪽은 칸자체가 없을 때
                                {
                                    continue;
                                }
                                else
                                {
                                    bAutoChecked = false;
                                    break;
                                }
                            }

                            if (bAutoChecked == true)
                            {
                                if (horizontalTagTextList[y].text.Length == 0)
                                {
                                    horizontalTagTextList[y].text = string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), ((x - c)));
                                }
                                else
                                {
                                    horizontalTagTextList[y].text = string.Format("{0} <Color=#{1}>{2}</Color>",
                                                                                    horizontalTagTextList[y].text, ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), ((x - c)));
                                }
                            }
                            else
                            {
                                if (horizontalTagTextList[y].text.Length == 0)
                                {
                                    horizontalTagTextList[y].text = string.Format("{0}", ((x - c)));
                                }
                                else
                                {
                                    horizontalTagTextList[y].text = string.Format("{0} {1}",
                                                                                    horizontalTagTextList[y].text, ((x - c)));
                                }
                            }
                        }
                        else
                        {
                            if (horizontalTagTextList[y].text.Length == 0)
                            {
                                horizontalTagTextList[y].text = string.Format("{0}", ((x - c)));
                            }
                            else
                            {
                                horizontalTagTextList[y].text = string.Format("{0} {1}",
                                                                                horizontalTagTextList[y].text, ((x - c)));
                            }
                        }
                    }

                    // c is reset on every background pixel, whether or not a run was open, so the
                    // next picture pixel starts a new run.
                    c = -1; // 검정 아닌 영역 체크 리셋

                    // A fill mark on a background cell is also a mismatch. A line is solved only
                    // when its fill marks cover exactly its picture cells; any other mark on
                    // background is accepted.
                    if (tileChecker[x, y] == (int)TileTag.fill) // 덮어지거나 x 처리 않된 칸 체크
                    {
                        isTagAllTracking = false;
                    }
                }
            }  

            // For a solved line, the whole clue text is wrapped in the off color, around any
            // per-run Color tags already in it.
            if (isTagAllTracking == true)
            {
                completeTagCount++; // 해당 줄 완성 체크 됨

                if (horizontalTagTextList[y].text.Length == 0)
                {
                    // A row with no picture pixels has an empty clue, so it is shown as 0 instead
                    // of a blank tag.
                    horizontalTagTextList[y].text = "0"; // 영역 없으면 0으로 표시
                }

                horizontalTagTextList[y].text = string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), horizontalTagTextList[y].text);

                // AutoFill marks every still-unmarked cell of a solved row as x and copies
                // xTexture2D's pixels into that cell's block; cells that already have a mark keep
                // it. SetPixels needs pixelsPerTile squared colors, so xTexture2D has to be that
                // size.
                if (PlayerPrefs.GetInt("AutoFill") == 1) // 오토 칠하기 옵션 사용 중일 때
                {
                    for(int x = 0; x < this.tileTexture2D.width; x++) // X 마크 그리기
                    {
                        if(this.tileChecker[x, y] == (int)TileTag.none)
                        {
                            this.tileRenderer.sprite.texture.SetPixels(x * pixelsPerTile, y * pixelsPerTile, pixelsPerTile, pixelsPerTile, this.xTexture2D.GetPixels());
                            // Setting the tag keeps tileChecker in step with what is drawn. These
                            // X marks fall only on background cells, and background fails a column
                            // check only when marked fill, so the X marks cannot break the column
                            // pass below.
                            this.tileChecker[x, y] = (int)TileTag.x;
                        }
                    }
                }               
            }
        }

        // 세로 줄 체크 시작
        for (int x = 0; x < tileTexture2D.width; x++)
        {
            // Columns repeat the row logic but scan from the highest y down to 0. c holds the
            // highest y of the open run, and clue numbers are joined with newlines, with the top
            // run first.
            int c = -1; // 검정 아닌 부분 시작 위치
            bool isTagAllTracking = true;  // 해당 줄 완성 체크
            verticalTagTextList[x].text = string.Empty; // 세로 영역 수 초기화

            for (int y = tileTexture2D.height - 1; y >= 0; y--) // 특정 줄 체크 시작
            {
                if (tileTexture2D.GetPixel(x, y).a != imageInfo.blankAlphaValue && tileTexture2D.GetPixel(x, y) != imageInfo.blankColorValue)// 흰색 아닌 부분 색상 체크
                {
                    if (c == -1) // 검정 아닌 시작 부분
                    {
                        c = y;
                    }

                    // Example, height 4 with a column reading picture, picture, background,
                    // picture from y=3 downward: the run from 3 closes at y=1 as 3-1=2, and the
                    // run starting at y=0 closes here as 0-0+1=1, giving "2\n1".
                    if (y == 0 && c != -1) // 줄 끝이고 c가 -1이 아닐 때
                    {
                        if (PlayerPrefs.GetInt("AutoCheck") == 1) // 오토체크 사용 중이면
                        {
                            bool bAutoChecked = true;

                            // This mirrors the row scan: it starts one cell above the run, or at c
                            // when the run begins at the top row, and walks down to y.
                            for (int i = c == tileTexture2D.height - 1 ? c : c + 1; i >= y; i--) // 시작부부 체크
                            {
                                if (tileChecker[x, i] == (int)TileTag.fill && ((tileTexture2D.GetPixel(x, i).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(x, i) == imageInfo.blankColorValue))) // 이쪽은 커넥에 빨강칸이 않걸림
                                {
                                    continue;
                                }
                                else if (tileChecker[x, i] == (int)TileTag.fill || (tileTexture2D.GetPixel(x, i).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(x, i) == imageInfo.blankColorValue)) // 이쪽은 칸자체가 없을 때
                                {
                                    continue;
                                }
                                else
                                {
                                    bAutoChecked = false; // 체크되지 않은 부분 발견
                                    break;
                                }
                            }

                            if (bAutoChecked == true)
                            {
                                if (verticalTagTextList[x].text.Length == 0)
                                {
                                    // The run length counts downward: c is the top cell and y is
                                    // the last picture cell at row 0.
                                    verticalTagTextList[x].text = string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), (c - y + 1));
                                }
                                else
                                {
                                    verticalTagTextList[x].text = string.Format("{0}\n<Color=#{1}>{2}</Color>",
                                                                                    verticalTagTextList[x].text, ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), (c - y + 1));
                                }
                            }
                            else
                            {
                                if (verticalTagTextList[x].text.Length == 0)
                                {
                                    verticalTagTextList[x].text = string.Format("{0}", (c - y + 1));
                                }
                                else
                                {
                                    verticalTagTextList[x].text = string.Format("{0}\n{1}",
                                                                                    verticalTagTextList[x].text, (c - y + 1));
                                }
                            }
                        }
                        else
                        {
                            if (verticalTagTextList[x].text.Length == 0)
                            {
                                verticalTagTextList[x].text = string.Format("{0}", (c - y + 1));
                            }
                            else
                            {
                                verticalTagTextList[x].text = string.Format("{0}\n{1}",
                                                                                verticalTagTextList[x].text, (c - y + 1));
                            }
                        }
                    }

                    if (tileChecker[x, y] != (int)TileTag.fill) // 덮어지거나 x 처리 않된 칸 체크
                    {
                        isTagAllTracking = false;
                    }
                }
                else // 흰색인 부분 체크
                {
                    // A background pixel closes the run with length c-y, because y itself is
                    // background.
                    if (c != -1)
                    {
                        if (PlayerPrefs.GetInt("AutoCheck") == 1) // 오토 체크 사용 중일 때
                        {
                            bool bAutoChecked = true;

                            for (int i = c == tileTexture2D.height - 1 ? c : c + 1; i >= y; i--) // 시작부부 체크
                            {
                                if (tileChecker[x, i] == (int)TileTag.fill && ((tileTexture2D.GetPixel(x, i).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(x, i) == imageInfo.blankColorValue))) // 이쪽은 커넥에 빨강칸이 않걸림
                                {
                                    continue;
                                }
                                else if (tileChecker[x, i] == (int)TileTag.fill || (tileTexture2D.GetPixel(x, i).a == imageInfo.blankAlphaValue || tileTexture2D.GetPixel(x, i) == imageInfo.blankColorValue)) // 이쪽은 칸자체가 없을 때
                                {
                                    continue;
                                }
                                else
                                {
                                    bAutoChecked = false;
                                    break;
                                }
                            }

                            if (bAutoChecked == true)
                            {
                                if (verticalTagTextList[x].text.Length == 0)
                                {
                                    verticalTagTextList[x].text = string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), ((c - y)));
                                }
                                else
                                {
                                    verticalTagTextList[x].text = string.Format("{0}\n<Color=#{1}>{2}</Color>",
                                                                                 verticalTagTextList[x].text, ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), ((c - y)));
                                }
                            }
                            else
                            {
                                if (verticalTagTextList[x].text.Length == 0)
                                {
                                    verticalTagTextList[x].text = string.Format("{0}", ((c - y)));
                                }
                                else
                                {
                                    verticalTagTextList[x].text = string.Format("{0}\n{1}",
                                                                                    verticalTagTextList[x].text, ((c - y)));
                                }
                            }
                        }
                        else
                        {
                            if (verticalTagTextList[x].text.Length == 0)
                            {
                                verticalTagTextList[x].text = string.Format("{0}", ((c - y)));
                            }
                            else
                            {
                                verticalTagTextList[x].text = string.Format("{0}\n{1}",
                                                                                verticalTagTextList[x].text, ((c - y)));
                            }
                        }
                    }

                    c = -1; // 검정 아닌 영역 체크 리셋

                    // Same mismatch rule as for rows: a fill mark on background keeps the column
                    // unsolved.
                    if (tileChecker[x, y] == (int)TileTag.fill) // 덮어지거나 x 처리 않된 칸 체크
                    {
                        isTagAllTracking = false;
                    }
                }
            }            

            if (isTagAllTracking == true)
            {
                completeTagCount++; // 해당 줄 완성 체크 됨

                if (verticalTagTextList[x].text.Length == 0)
                {
                    verticalTagTextList[x].text = "0"; // 영역 없으면 0으로 표시
                }

                verticalTagTextList[x].text = string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(this.tagNumberOffColor), verticalTagTextList[x].text);
                
                // Same AutoFill as for rows, applied down the solved column.
                if (PlayerPrefs.GetInt("AutoFill") == 1) // 오토 칠하기 옵션 사용 중일 때
                {
                    for(int y = 0; y < this.tileTexture2D.height; y++) // X 마크 그리기
                    {
                        if(this.tileChecker[x, y] == (int)TileTag.none)
                        {
                            this.tileRenderer.sprite.texture.SetPixels(x * pixelsPerTile, y * pixelsPerTile, pixelsPerTile, pixelsPerTile, this.xTexture2D.GetPixels());
                            this.tileChecker[x, y] = (int)TileTag.x;
                        }
                    }
                }
            }
        }

        // One Apply uploads every X mark written by SetPixels in both passes. Until Apply runs,
        // those pixel edits do not appear on the rendered texture.
        tileRenderer.sprite.texture.Apply(); // 마지막 칠해지는 부분 채워지지 않는 문제가 있어서 체크 보완 및 텍스쳐 재도장 실행

        // Progress is saved only while a game is in play. Cells are written column by column, with
        // x as the outer loop and y as the inner loop, and each tag's number is appended with no
        // separator.
        if (isPlayingGame)
        {
            StringBuilder sb = new StringBuilder();
            for(int x = 0; x < tileChecker.GetLength(0); x++)
            {
                for(int y = 0; y < tileChecker.GetLength(1); y++)
                {
                    sb.Append(tileChecker[x, y].ToString());
                }
            }

            // A gridByCellCount of one means an undivided image, saved under ImageKey alone. A
            // divided image saves each part under "ImageKey_GridIndex".
            if (imageInfo.gridByCellCount == Vector2.one)
            {
                PlayerPrefs.SetString(Singleton<GameManager>.Instance.ImageKey.ToString(), sb.ToString());
            }
            else
            {
                PlayerPrefs.SetString(string.Format("{0}_{1}", Singleton<GameManager>.Instance.ImageKey, Singleton<GameManager>.Instance.GridIndex), sb.ToString());
            }
        }

        // The completion block runs only when every row and column is solved. Clearing
        // isPlayingGame stops later calls from repeating it. This check runs after the save above,
        // so the progress just written is deleted below.
        if (completeTagCount >= tileTexture2D.width + tileTexture2D.height && isPlayingGame == true) // 완료 조건 체크
        {
            isPlayingGame = false;            

            if (imageInfo.gridByCellCount == Vector2.one)
            {
                // HasKey guards DeleteKey, so the progress entry is removed only if it exists.
                if(PlayerPrefs.HasKey(Singleton<GameManager>.Instance.ImageKey.ToString()))
                {
                    PlayerPrefs.DeleteKey(Singleton<GameManager>.Instance.ImageKey.ToString()); 
                }

                // The key is added to ClearKeys only on the first clear, so solving an already
                // cleared image again adds no duplicate.
                if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].bClear == false)
                {
                    UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].bClear = true;
                    Singleton<GameManager>.Instance.ClearKeys.Add(Singleton<GameManager>.Instance.ImageKey.ToString());
                }
            }
            else
            {
                if (PlayerPrefs.HasKey(string.Format("{0}_{1}", Singleton<GameManager>.Instance.ImageKey, Singleton<GameManager>.Instance.GridIndex)))
                {
                    PlayerPrefs.DeleteKey(string.Format("{0}_{1}", Singleton<GameManager>.Instance.ImageKey, Singleton<GameManager>.Instance.GridIndex));
                }

                // Each part's completeDivision flag, and its ClearKeys entry, is set only the
                // first time that part is solved.
                if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[Singleton<GameManager>.Instance.GridIndex] == false)
                {
                    UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[Singleton<GameManager>.Instance.GridIndex] = true;
                    Singleton<GameManager>.Instance.ClearKeys.Add(string.Format("{0}_{1}", Singleton<GameManager>.Instance.ImageKey, Singleton<GameManager>.Instance.GridIndex));
                }

                // The whole image counts as cleared once every entry in completeDivision is true.
                // This part's flag was just set, so solving the last remaining part triggers it.
                bool bAllClear = true;
                for (int i = 0; i < UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count; i++)
                {
                    if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[i] == false)
                    {
                        bAllClear = false;
                    }
                }

                if (bAllClear == true && UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].bClear == false)
                {
                    UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].bClear = true;
                    Singleton<GameManager>.Instance.ClearKeys.Add(Singleton<GameManager>.Instance.ImageKey.ToString());
                }
            }

            // User data is saved once, after all flags have been updated.
            UserDatabase.SaveUserData();

            // Invoke calls OpenSuccessBoard by name after one second. Because the name is a
            // string, the compiler does not catch a rename of that method.
            Invoke("OpenSuccessBoard", 1f);
        }
    }

    /// <summary>
    /// 터치 끝났을 때 선택된 오버레이들 끄기
    /// </summary>
    private void ReleaseTouchProc()
    {
        // Returns touch handling to idle: drag direction and drag mode are turned off, the
        // selection and focus overlays are hidden, and the press timer is set to zero.
        mouseDirection = MouseDirection.None;
        dragMode = DragMode.None;
        selectionArea.gameObject.SetActive(false);
        selectionAreaOutLineLeft.gameObject.SetActive(false);
        selectionAreaOutLineTop.gameObject.SetActive(false);
        selectionAreaOutLineRight.gameObject.SetActive(false);
        selectionAreaOutLineBottom.gameObject.SetActive(false);
        horizontalFocusLine.gameObject.SetActive(false);
        verticalFocusLine.gameObject.SetActive(false);
        pressedTime = 0;
        // -1 in both slots means no board cell is touched. Fresh arrays are assigned each time.
        initialTouchIndexOnBoard = new int[] { -1, -1 };
        prevTouchIndexOnBoard = new int[] { -1, -1 };
        initialTouchPos = new UnityEngine.Vector2(-1, -1);
        areaCount.gameObject.SetActive(false);

        // 색상 원상 복귀
        for(int i = 0; i < horizontalTagTextList.Count; i++)
        {
            // The SpriteRenderer on each tag text's parent object is its background, which is set
            // back to tagColor for every row and column.
            horizontalTagTextList[i].transform.parent.GetComponent<SpriteRenderer>().color = tagColor;
        }

        for(int i = 0; i < verticalTagTextList.Count; i++)
        {
            verticalTagTextList[i].transform.parent.GetComponent<SpriteRenderer>().color = tagColor;
        }
    }

    /// <summary>
    /// 보드 이동 클램핑 처리
    /// </summary>
    private void ClampBoard()
    {
        // Each edge that has moved inside the corner area is pushed back onto it. Example:
        // cornerMin.x -5, board width 12, bounds.min.x -4 gives a position x of -5+6=1, so the
        // left edge sits at -5. This lines the edge up only when the bounds are centered on the
        // transform.
        if (tileRenderer.bounds.min.x > cornerMin.x)
        {
            // The two-argument Vector3 constructor sets z to 0.
            tileRenderer.transform.position = new UnityEngine.Vector3(cornerMin.x + tileRenderer.bounds.size.x * 0.5f, tileRenderer.transform.position.y);
        }
        if (tileRenderer.bounds.max.x < cornerMax.x)
        {
            tileRenderer.transform.position = new UnityEngine.Vector3(cornerMax.x - tileRenderer.bounds.size.x * 0.5f, tileRenderer.transform.position.y);
        }
        // The vertical axis uses the same rule. The checks run in this order, so if both checks on
        // one axis fire, the later assignment is the position that stays.
        if (tileRenderer.bounds.max.y < cornerMax.y)
        {
            tileRenderer.transform.position = new UnityEngine.Vector3(tileRenderer.transform.position.x, cornerMax.y - tileRenderer.bounds.size.y * 0.5f);
        }
        if (tileRenderer.bounds.min.y > cornerMin.y)
        {
            tileRenderer.transform.position = new UnityEngine.Vector3(tileRenderer.transform.position.x, cornerMin.y + tileRenderer.bounds.size.y * 0.5f);
        }
    }

    /// <summary>
    /// 실제 타일 색상으로 다시 변경
    /// </summary>
    private void ChangeTileColor()
    {
        // The outer variable named y runs over the texture width and is used as both the first
        // tileChecker index and the x pixel coordinate, so it is the column and x is the row.
        if (PlayerPrefs.GetInt("MapColor") == 1)
        {
            for (int y = 0; y < tileTexture2D.width; y++)
            {
                for (int x = 0; x < tileTexture2D.height; x++)
                {
                    // Only fill cells are repainted; cells with X marks or no mark keep their
                    // pixels.
                    if (tileChecker[y, x] == (int)TileTag.fill)
                    {
                        // Each entry of colorTileList is a group of tile variants. A group is
                        // chosen when the center pixel of its first texture equals the source
                        // pixel, and a random variant from it is drawn. If no group matches, the
                        // cell is left unchanged.
                        for(int i = 0; i < colorTileList.Count; i++)
                        {
                            if(colorTileList[i][0].GetPixel(colorTileList[i][0].width / 2, colorTileList[i][0].height / 2) == tileTexture2D.GetPixel(y, x))
                            {
                                // Random.Range with int arguments excludes the upper bound, so the
                                // index always falls within 0 to Count-1.
                                tileRenderer.sprite.texture.SetPixels(y * pixelsPerTile, x * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[i][Random.Range(0, colorTileList[i].Count)].GetPixels());
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for (int y = 0; y < tileTexture2D.width; y++)
            {
                for (int x = 0; x < tileTexture2D.height; x++)
                {
                    if (tileChecker[y, x] == (int)TileTag.fill)
                    {
                        // With MapColor off, every filled cell gets a randomly chosen tile from
                        // oneColorTileList.
                        tileRenderer.sprite.texture.SetPixels(y * pixelsPerTile, x * pixelsPerTile, pixelsPerTile, pixelsPerTile, oneColorTileList[Random.Range(0, oneColorTileList.Count)].GetPixels());
                    }
                }
            }
        }

        // Uploads all of the SetPixels edits above in one call.
        tileRenderer.sprite.texture.Apply();
    }
}
