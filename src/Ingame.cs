/*
 * Builds and runs one puzzle board cut from a square cell of a source image, in which each tile is
 * filled in a colour or marked X and the marks are stored in tileChecker. Start runs setup in a
 * fixed order: SetImageInfo picks the image, SetTextures cuts the cell and makes the tile
 * textures, and SetBoard builds the sprite, grid lines and layout from those textures, so each
 * step reads what the one before it made. Update then handles control-pad and touch input each
 * frame while isPlayingGame is true. The life property animates the heart, and when lives run out
 * it deletes this puzzle's saved PlayerPrefs entry and stops play.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class Ingame : UIManager
{
    [Header("Board")]
    [SerializeField] private List<Texture2D> patternTexture2DList = new List<Texture2D>();
    [SerializeField] private Transform board;
    [SerializeField] private SpriteRenderer tileRenderer;
    [SerializeField] private Transform backBoard;
    [SerializeField] private Transform boardMask;
    [SerializeField] private Camera magnifyCamera;
    [SerializeField] private SpriteRenderer magnifyGlass;
    [SerializeField] private SpriteRenderer magnifyHandle;
    [SerializeField] private Transform horizontalTags;
    [SerializeField] private Transform verticalTags;
    [SerializeField] private Transform horizontalTagMask;
    [SerializeField] private Transform verticalTagMask;
    [SerializeField] private Transform areaCount;

    [Header("UI")]
    [SerializeField] private RectTransform boardPosOnCanvas;
    [SerializeField] private RectTransform checkAndXToggles;
    [SerializeField] private RectTransform controlPad;
    [SerializeField] private Toggle checkToggle;
    [SerializeField] private Toggle xToggle;
    [SerializeField] private Toggle scrollPadToggle;
    [SerializeField] private GameObject options;
    [SerializeField] private Transform optionToggles;
    [SerializeField] private Button optionBackground;
    [SerializeField] private Toggle optionToggle;
    [SerializeField] private Toggle bgmToggle;
    [SerializeField] private Toggle sfxToggle;
    [SerializeField] private Toggle autoCheckToggle;
    [SerializeField] private Toggle autoFillToggle;
    [SerializeField] private Toggle mapColorToggle;
    [SerializeField] private Toggle lifeToggle;
    [SerializeField] private Toggle controlPadToggle;
    [SerializeField] private RectTransform controlPadOption;
    [SerializeField] private Toggle controlPadSlowSpeedToggle;
    [SerializeField] private Toggle controlPadNormalSpeedToggle;
    [SerializeField] private Toggle controlPadFastSpeedToggle;
    [SerializeField] private Toggle controlPadLeftPosToggle;
    [SerializeField] private Toggle controlPadRightPosToggle;
    [SerializeField] private Toggle magnifyToggle;
    [SerializeField] private Button backButton;
    [SerializeField] private Button resetButton;
    [SerializeField] private Image penCancel;
    [SerializeField] private GameObject heart;
    [SerializeField] private Image heartImage;
    [SerializeField] private Sprite[] heartSprites;
    [SerializeField] private Text heartCountText;
    [SerializeField] private GameObject successBoard;
    [SerializeField] private GameObject failBoard;
    [SerializeField] private GameObject tutorial;
    [SerializeField] private GameObject _zoomTuto; // Final Modify - 15x15 이상 메로 보기 배율조정
    [SerializeField] private Transform _colorEdit; // V3.1

    [Header("Color Setting")]
    [SerializeField] private Color backBoardColor = Color.white;
    [SerializeField] private Color tileOneColor = Color.white;
    [SerializeField] private Color tagNumberOnColor = Color.white;
    [SerializeField] private Color tagNumberOffColor = Color.white;
    [SerializeField] private Color tagColor = Color.white;
    [SerializeField] private Color selectedTagColor = Color.white;
    [SerializeField] private Color guideNumberColor = Color.white;
    [SerializeField] private Color lineColor = Color.white;
    [SerializeField] private Color thickLineColor = Color.white;
    [SerializeField] private Color focusLineColor = Color.white;
    [SerializeField] private Color selectionAreaColor = Color.white;
    [SerializeField] private Color selectionAreaOutlineColor = Color.white;

    [Header("Prefab")]
    [SerializeField] private GameObject horizontalTagPrefab;
    [SerializeField] private GameObject verticalTagPrefab;
    [SerializeField] private GameObject linePrefab;
    [SerializeField] private GameObject guideNumberPrefab;

    /// <summary>
    /// Filled in by SetImageInfo and read by every later setup step, so it must be set first.
    /// </summary>
    private ImageInfo imageInfo;
    private Texture2D tileTexture2D;
    /// <summary>
    /// Copy of the puzzle cell with blank pixels recoloured in puzzle colours, built at the end of
    /// SetTextures.
    /// </summary>
    private Texture2D nonLifeTileTexture2D;
    private Texture2D xTexture2D;
    private Texture2D failTexture2D;
    private Texture2D transparentTexture2D;
    /// <summary>
    /// One patterned tile per entry of patternTexture2DList, all in tileOneColor.
    /// </summary>
    private List<Texture2D> oneColorTileList = new List<Texture2D>();
    /// <summary>
    /// One inner list per distinct colour in the cell, holding one patterned tile per pattern; the
    /// colour is found again by reading the centre pixel of the list's first tile.
    /// </summary>
    private List<List<Texture2D>> colorTileList = new List<List<Texture2D>>();
    private Vector2 cornerMin;
    private Vector2 cornerMax;
    /// <summary>
    /// Bounds set in SetBoardCorner: the bottom edge sits above the banner rather than at the
    /// board, and the right edge is one tile inside the board.
    /// </summary>
    private Vector2 touchMoveCornerMin;
    private Vector2 touchMoveCornerMax;
    private Vector2 currentTouchPos;
    /// <summary>
    /// (-1, -1) means no touch has started yet.
    /// </summary>
    private Vector2 initialTouchPos = new Vector2(-1, -1);
    private Vector2 initialBoardPos;
    private Transform horizontalFocusLine;
    private Transform verticalFocusLine;
    private Transform selectionArea;
    private Transform selectionAreaOutLineLeft;
    private Transform selectionAreaOutLineTop;
    private Transform selectionAreaOutLineRight;
    private Transform selectionAreaOutLineBottom;
    private Vector2[] initTouchVector = new Vector2[2] { Vector2.zero, Vector2.zero };
    private List<TextMesh> horizontalTagTextList = new List<TextMesh>();
    private List<TextMesh> verticalTagTextList = new List<TextMesh>();
    private List<Transform> horizontalGridLineList = new List<Transform>();
    private List<Transform> verticalGridLineList = new List<Transform>();
    private List<GameObject> horizontalGuideNumberList = new List<GameObject>();
    private List<GameObject> verticalGuideNumberList = new List<GameObject>();
    private bool isPlayingGame = true;
    private bool isFillCheck = true;
    private bool isScrollMode;
    private bool isTouchMagnifyHandle;
    private bool isTouchMagnifyGlass;
    private int tagHeightPixels = 20;
    /// <summary>
    /// Side of one tile in board-texture pixels; the board texture is size * 30 pixels square.
    /// </summary>
    private int pixelsPerTile = 30;
    private int bottomHeight = 80;
    /// <summary>
    /// Mark for each tile, cast from TileTag, indexed [x, y] with the same origin as the texture
    /// pixels, bottom-left.
    /// </summary>
    private int[,] tileChecker;
    /// <summary>
    /// World width of one tile, worked out by CalculateTileSize.
    /// </summary>
    private float delTileSize;
    private float delBoardPixelSizeX;
    private float delBoardPixelSizeY;
    private float pressedTime;
    private float initTouchDist;
    private float thickLineWidth = 1.3f;
    /// <summary>
    /// Raised to 0.9 in Start for 20x20 puzzles.
    /// </summary>
    private float numberTagScaleRatio = 0.65f;
    private float pressedThreadHold = 0.2f;
    private float tileMoveThreadHold = 0.1f;
    private float scaleThreadHold = 10f;
    private DragMode dragMode;
    private MouseDirection mouseDirection;
    /// <summary>
    /// -1 entries mean no tile index has been recorded.
    /// </summary>
    private int[] initialTouchIndexOnBoard = new int[2] { -1, -1 };
    private int[] currentTouchIndexOnBoard = new int[2];
    private int[] prevTouchIndexOnBoard = new int[2] { -1, -1 };

    // WebGL
    private float controlPadKeyDelay;
    private bool isLeftKeyPressed;
    private bool isRightKeyPressed;
    private bool isUpKeyPressed;
    private bool isDownKeyPressed;
    private bool isCheckKeyPressed;
    private bool isXKeyPressed;
    /// <summary>
    /// Backing value for the life property; setting the property rather than this field also plays
    /// the heart animation and runs the fail check.
    /// </summary>
    private int _life = 10; // V3.1
    private float horizontalCenterGap = 0.25f; // V3.1

    // V3.1
    private int life
    {
        get => _life;
        // Each assignment plays a loss animation even when the value goes up, and writes the new
        // count to the counter text.
        set
        {
            _life = value;
            // Shows heartSprites[1] at 0.7 scale, then moves it up 10 units while it fades out
            // over one second.
            heartImage.rectTransform.anchoredPosition = Vector2.zero;
            heartImage.rectTransform.localScale = Vector2.one * 0.7f;
            heartImage.color = Color.white;
            heartImage.sprite = heartSprites[1];
            heartImage.SetNativeSize();
            heartImage.rectTransform.DOAnchorPosY(10f, 1f);
            heartImage.DOFade(0f, 1f).OnComplete(() =>
            {
                heartImage.color = Color.white;
                heartImage.rectTransform.anchoredPosition = Vector2.zero;
                heartImage.rectTransform.localScale = Vector2.one;
                heartImage.sprite = heartSprites[0];
                heartImage.SetNativeSize();
                heartImage.rectTransform.DOScale(0.7f, 0.5f).SetEase(Ease.OutBack);
            });
            heartCountText.text = $"X {life}";

            // A value of zero or less ends the game.
            if(_life < 1)
            {
                // A single-cell image saves its progress under the bare ImageKey, and a multi-cell
                // image saves under ImageKey_GridIndex, so only this cell's save is deleted.
                if (imageInfo.gridByCellCount.Equals(Vector2.one))
                {
                    if(PlayerPrefs.HasKey(GameManager.Instance.ImageKey.ToString()))
                    {
                        PlayerPrefs.DeleteKey(GameManager.Instance.ImageKey.ToString());
                    }
                }
                else
                {
                    if (PlayerPrefs.HasKey($"{GameManager.Instance.ImageKey}_{GameManager.Instance.GridIndex}"))
                    {
                        PlayerPrefs.DeleteKey($"{GameManager.Instance.ImageKey}_{GameManager.Instance.GridIndex}");
                    }
                }

                // 하트 다 사라졌을 때
                isPlayingGame = false; // V3.1
                // Play stops at once, but the fail board opens one second later, after the heart
                // animation has finished.
                Invoke("OpenFailBoard", 1f);
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine so the setup can wait one frame before it starts.
    /// </summary>
    private IEnumerator Start()
    {
        PlayerPrefs.SetInt("Intro", 3); // V3.3

        // Puts the rest off to the next frame, by which time the Start methods of objects that
        // began in the same frame have run.
        yield return null;

        // Sets the drag threshold from screen density; for example, 454 dpi gives 0.5 * 454 / 4.54
        // = 50 pixels.
        EventSystem.current.pixelDragThreshold = (int)(0.5f * Screen.dpi / 4.54f);
        SetImageInfo();

        if (imageInfo.size == 20)
        {
            numberTagScaleRatio = 0.9f;
        }

        // These must run in this order: SetBoard reads the textures that SetTextures makes, and
        // both read imageInfo.
        SetTextures();
        SetBoard();
        SetMagnify();
        SetInteractable();
        LoadPlayData();

        // V3.1
        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            // Writing the key first means the tutorial opens only on the first run ever.
            PlayerPrefs.SetInt("Tutorial", 0);
            tutorial.SetActive(true);
        }

        // v3.7 Final Modify - 15x15 이상 메로 보기 배율조정
        if(imageInfo.size >= 15 && !PlayerPrefs.HasKey("ZoomTuto"))
        {
            // Like the tutorial, this opens only once, and only for puzzles of 15 or more tiles a
            // side.
            PlayerPrefs.SetInt("ZoomTuto", 0);
            _zoomTuto.SetActive(true);
        }
    }

    /// <summary>
    /// Does no input handling once isPlayingGame is false, for example after the last life is lost.
    /// </summary>
    private void Update()
    {
        if (isPlayingGame)
        {
            // The control pad is polled only when the ControlPad preference is exactly 1.
            if(PlayerPrefs.GetInt("ControlPad") == 1)   // V3.7
            {
                UpdateControlPadEvent();
            }
            TouchProc();

            // V3.1
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape flips the options toggle only while that toggle is at full scale and the
                // tutorial is closed.
                if (optionToggle.transform.localScale.x == 1f && !tutorial.activeSelf)
                {
                    if (optionToggle.isOn)
                    {
                        optionToggle.isOn = false;
                    }
                    else
                    {
                        optionToggle.isOn = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the board with the answer one row per frame, from the top row down, and then runs the
    /// usual CheckTiles check.
    /// </summary>
    private IEnumerator Cheat()
    {
        for (int y = tileTexture2D.height - 1; y >= 0; y--)
        {
            for (int x = 0; x < tileTexture2D.width; x++)
            {
                // A pixel counts as part of the picture unless its alpha equals blankAlphaValue or
                // its colour equals blankColorValue; blank pixels get an X.
                if (tileTexture2D.GetPixel(x, y).a != imageInfo.blankAlphaValue && tileTexture2D.GetPixel(x, y) != imageInfo.blankColorValue)
                {
                    for(int i = 0; i < colorTileList.Count; i++)
                    {
                        // Finds the colour list whose reference centre pixel matches the source
                        // pixel and paints a random pattern variant from it; if no list matches,
                        // the tile is left as it was.
                        if(colorTileList[i][0].GetPixel(colorTileList[i][0].width / 2, colorTileList[i][0].height / 2) == tileTexture2D.GetPixel(x, y))
                        {
                            tileRenderer.sprite.texture.SetPixels(x * pixelsPerTile, y * pixelsPerTile, pixelsPerTile, pixelsPerTile, colorTileList[i][Random.Range(0, colorTileList[i].Count)].GetPixels());
                            tileChecker[x, y] = (int)TileTag.fill;
                            break;
                        }
                    }
                }
                else
                {
                    tileRenderer.sprite.texture.SetPixels(x * pixelsPerTile, y * pixelsPerTile, pixelsPerTile, pixelsPerTile, xTexture2D.GetPixels());
                    tileChecker[x, y] = (int)TileTag.x;
                }
            }

            // Uploads the edited pixels once per row, so each frame shows one more row filled.
            tileRenderer.sprite.texture.Apply();

            yield return null;
        }

        CheckTiles();
    }

    /// <summary>
    /// Coming from the scene named Main uses the normal image set; coming from any other scene uses
    /// the big image set.
    /// </summary>
    private void SetImageInfo()
    {
        if (GameManager.Instance.PrevSceneName.Equals("Main"))
        {
            imageInfo = ImageInfoManager.Instance.normalImageInfoContainer[GameManager.Instance.ImageKey];
        }
        else
        {
            imageInfo = ImageInfoManager.Instance.bigImageInfoContainer[GameManager.Instance.ImageKey];
        }
    }

    /// <summary>
    /// Makes every texture that the board and tile painting need; both colorTileList and
    /// oneColorTileList only grow here, so this should run once per scene.
    /// </summary>
    private void SetTextures()
    {
        xTexture2D = Resources.Load<Texture2D>("x");
        failTexture2D = Resources.Load<Texture2D>("fail");
        // Fully clear tile, used to blank every board cell at setup.
        transparentTexture2D = new Texture2D(pixelsPerTile, pixelsPerTile);

        for (int x = 0; x < transparentTexture2D.width; x++)
        {
            for (int y = 0; y < transparentTexture2D.height; y++)
            {
                transparentTexture2D.SetPixel(x, y, new Color(0f, 0f, 0f, 0f));
            }
        }

        transparentTexture2D.Apply();

        tileTexture2D = new Texture2D(imageInfo.size, imageInfo.size);
        // Cuts this puzzle's cell out of the source texture: the column is GridIndex % columns and
        // the row counts down from the top, since texture y starts at the bottom. For example,
        // with 2 columns, size 10 and height 20, GridIndex 0 reads from (0, 10) and GridIndex 3
        // reads from (10, 0).
        tileTexture2D.SetPixels(imageInfo.sprite.texture.GetPixels(Singleton<GameManager>.Instance.GridIndex % (int)imageInfo.gridByCellCount.x * imageInfo.size, imageInfo.height - (Singleton<GameManager>.Instance.GridIndex / (int)imageInfo.gridByCellCount.x + 1) * imageInfo.size, imageInfo.size, imageInfo.size));
        tileTexture2D.Apply();

        // Builds one set of patterned tiles for each distinct non-blank colour, in the order the
        // colours are first met when scanning column by column.
        for (int x = 0; x < tileTexture2D.width; x++)
        {
            for (int y = 0; y < tileTexture2D.width; y++)
            {
                if (tileTexture2D.GetPixel(x, y).a != imageInfo.blankAlphaValue && tileTexture2D.GetPixel(x, y) != imageInfo.blankColorValue)
                {
                    var isSkip = false;

                    // Colours already listed are skipped. The match uses the centre pixel of the
                    // first variant, so it works only when the first pattern is transparent at its
                    // centre and that pixel keeps the plain colour.
                    for (int i = 0; i < colorTileList.Count; i++)
                    {
                        if (colorTileList[i][0].GetPixel(colorTileList[i][0].width / 2, colorTileList[i][0].height / 2) == tileTexture2D.GetPixel(x, y))
                        {
                            isSkip = true;
                            break;
                        }
                    }

                    if (isSkip)
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }

                var tempColorTileList = new List<Texture2D>();

                for (int i = 0; i < patternTexture2DList.Count; i++)
                {
                    var tempTexture2D = new Texture2D(pixelsPerTile, pixelsPerTile);

                    for (int j = 0; j < tempTexture2D.width; j++)
                    {
                        for (int k = 0; k < tempTexture2D.height; k++)
                        {
                            // Transparent pattern pixels take the puzzle colour; other pixels
                            // blend toward the pattern colour by its alpha and are then forced
                            // opaque.
                            if (patternTexture2DList[i].GetPixel(j, k).a == 0)
                            {
                                tempTexture2D.SetPixel(j, k, tileTexture2D.GetPixel(x, y));
                                continue;
                            }
                            Color tempColor = Color.Lerp(tileTexture2D.GetPixel(x, y), patternTexture2DList[i].GetPixel(j, k), patternTexture2DList[i].GetPixel(j, k).a);
                            tempColor.a = 1f;
                            tempTexture2D.SetPixel(j, k, tempColor);
                        }
                    }

                    tempTexture2D.Apply();
                    tempColorTileList.Add(tempTexture2D);
                }

                colorTileList.Add(tempColorTileList);
            }
        }

        // Same blend as above, but over tileOneColor, giving one plain-colour tile per pattern.
        for (int i = 0; i < patternTexture2DList.Count; i++)
        {
            var tempOneColorTile = new Texture2D(pixelsPerTile, pixelsPerTile);

            for (int x = 0; x < tempOneColorTile.width; x++)
            {
                for (int y = 0; y < tempOneColorTile.height; y++)
                {
                    if (patternTexture2DList[i].GetPixel(x, y).a == 0)
                    {
                        tempOneColorTile.SetPixel(x, y, tileOneColor);
                        continue;
                    }
                    Color tempColor = Color.Lerp(tileOneColor, patternTexture2DList[i].GetPixel(x, y), patternTexture2DList[i].GetPixel(x, y).a);
                    tempColor.a = 1f;
                    tempOneColorTile.SetPixel(x, y, tempColor);
                }
            }

            tempOneColorTile.Apply();

            oneColorTileList.Add(tempOneColorTile);
        }

        // Another copy of the same cell, taken before blank pixels are replaced.
        nonLifeTileTexture2D = new Texture2D(imageInfo.size, imageInfo.size);
        nonLifeTileTexture2D.SetPixels(imageInfo.sprite.texture.GetPixels(Singleton<GameManager>.Instance.GridIndex % (int)imageInfo.gridByCellCount.x * imageInfo.size, imageInfo.height - (Singleton<GameManager>.Instance.GridIndex / (int)imageInfo.gridByCellCount.x + 1) * imageInfo.size, imageInfo.size, imageInfo.size));

        for (int x = 0; x < nonLifeTileTexture2D.width; x++)
        {
            for (int y = 0; y < nonLifeTileTexture2D.height; y++)
            {
                // Each blank pixel takes the colour of a random puzzle colour. This indexes
                // colorTileList, so the cell needs at least one non-blank pixel.
                if (nonLifeTileTexture2D.GetPixel(x, y).a == imageInfo.blankAlphaValue || nonLifeTileTexture2D.GetPixel(x, y) == imageInfo.blankColorValue)
                {
                    nonLifeTileTexture2D.SetPixel(x, y, colorTileList[Random.Range(0, colorTileList.Count)][0].GetPixel(colorTileList[0][0].width / 2, colorTileList[0][0].height / 2));
                }
            }
        }

        nonLifeTileTexture2D.Apply();
    }

    /// <summary>
    /// Builds the clear board sprite and then lays out everything that depends on its bounds, in
    /// the order below.
    /// </summary>
    private void SetBoard()
    {
        backBoard.gameObject.SetActive(true);
        // size * pixelsPerTile pixels square, set to clear one tile block at a time.
        var tempTexture2D = new Texture2D(imageInfo.size * pixelsPerTile, imageInfo.size * pixelsPerTile);
        tempTexture2D.filterMode = FilterMode.Bilinear;

        for (int x = 0; x < imageInfo.size; x++)
        {
            for (int y = 0; y < imageInfo.size; y++)
            {
                tempTexture2D.SetPixels(x * pixelsPerTile, y * pixelsPerTile, pixelsPerTile, pixelsPerTile, transparentTexture2D.GetPixels());
            }
        }

        tempTexture2D.Apply();
        // The pixels-per-unit below gives a world width of orthographicSize * width * 1.65 /
        // height, which is 0.825 of the camera's visible width, 2 * orthographicSize * width /
        // height, for any puzzle size.
        var boardSizeY = imageInfo.size * pixelsPerTile * Screen.height;
        var boardWidthSizeX = Camera.main.orthographicSize * Screen.width * 1.65f;
       
        // Screens with a height-to-width ratio below 1.4 use 1.4 instead, so the board takes 0.7
        // of the screen width.
        if (((float)Screen.height/Screen.width)< 1.4f)
        {
            boardWidthSizeX = Camera.main.orthographicSize * Screen.width * 1.4f;
        }
        tileRenderer.sprite = Sprite.Create(tempTexture2D, new Rect(0f, 0f, tempTexture2D.width, tempTexture2D.height), new Vector2(0.5f, 0.5f), boardSizeY / boardWidthSizeX);
        // Makes the collider the same world size as the sprite so that touches cover the whole
        // board.
        tileRenderer.GetComponent<BoxCollider2D>().size = new Vector2(tempTexture2D.width / tileRenderer.sprite.pixelsPerUnit, tempTexture2D.height / tileRenderer.sprite.pixelsPerUnit);
        backBoard.GetComponent<SpriteRenderer>().color = backBoardColor;
        // Scales the back board to the sprite's world width times 100.
        backBoard.localScale = Vector3.one * tempTexture2D.width * 100 / tileRenderer.sprite.pixelsPerUnit;
        // The setup calls below depend on each other: the corners and grid lines read delTileSize,
        // and CalculateTileSize reads the bounds after the board has been positioned.
        InitializeTileChecker();
        SetBoardTransform();
        CalculateTileSize();
        SetBoardCorner();
        CreateGridLines();
        CreateTags();
        CreateGuideNumbers();
        CreateFocusLine();
        CreateSelectionArea();
        SetHeartTransform();
        SetMask();
        SetGuideNumberPos();
        // Draws the area counter above the tiles (+0), the thin lines (+1) and the thick lines
        // (+2).
        areaCount.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = tileRenderer.sortingOrder + 9;
    }

    /// <summary>
    /// Starts every tile as none, sized to the puzzle.
    /// </summary>
    private void InitializeTileChecker()
    {
        tileChecker = new int[imageInfo.size, imageInfo.size];

        for (int x = 0; x < tileChecker.GetLength(0); x++)
        {
            for (int y = 0; y < tileChecker.GetLength(1); y++)
            {
                tileChecker[x, y] = (int)TileTag.none;
            }
        }
    }

    private void SetBoardTransform()
    {
       // V3.1
        Vector3 canvasPos = uiCamera.WorldToScreenPoint(boardPosOnCanvas.position);
        // Carries the board anchor from UI space to the world by going through screen coordinates
        // with each camera.
        Vector3 tilePos = Camera.main.ScreenToWorldPoint(canvasPos);
        tileRenderer.transform.position = tilePos;
        tileRenderer.transform.localScale = Vector3.one;
        
    }

    /// <summary>
    /// Must run after CalculateTileSize, which supplies delTileSize.
    /// </summary>
    private void SetBoardCorner()
    {
        cornerMin = tileRenderer.bounds.min;
        cornerMax = tileRenderer.bounds.max;
        touchMoveCornerMin.x = cornerMin.x;
        // The lower limit is the world y of the banner height plus 50, rather than the bottom of
        // the board.
        touchMoveCornerMin.y = Camera.main.ScreenToWorldPoint(new Vector3(0f, Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(uiCanvasScaler.GetComponent<RectTransform>().sizeDelta.y) + 50f)).y; // V3.1
        // Kept one tile in from the right edge of the board.
        touchMoveCornerMax.x = cornerMax.x - delTileSize;
        touchMoveCornerMax.y = cornerMax.y;
    }

    /// <summary>
    /// Lengths are derived from world bounds, so this must run after the sprite is created and
    /// positioned.
    /// </summary>
    private void CalculateTileSize()
    {
        // For example, a board 4.5 units wide with 15 tiles gives a tile size of 0.3.
        delTileSize = (tileRenderer.bounds.max.x - tileRenderer.bounds.min.x) / tileTexture2D.width;
        // Values multiplied by 100 are used directly as line scales, so a board 4.5 units wide
        // gives 450.
        delBoardPixelSizeX = tileRenderer.bounds.size.x * 100;
        delBoardPixelSizeY = tileRenderer.bounds.size.y * 100;
    }

    /// <summary>
    /// Makes size + 1 lines in each direction so that both outer edges are drawn; a size of 10
    /// gives 11 lines.
    /// </summary>
    private void CreateGridLines()
    {
        for (int i = 0; i <= tileTexture2D.height; i++)
        {
            var tempObject = GameObject.Instantiate(linePrefab, board);

            if (i % 5 == 0)
            {
                tempObject.GetComponent<SpriteRenderer>().color = thickLineColor;
                tempObject.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 2;
                tempObject.transform.localScale = new Vector3(delBoardPixelSizeX + thickLineWidth, thickLineWidth, 1f);
            }
            else
            {
                tempObject.GetComponent<SpriteRenderer>().color = lineColor;
                tempObject.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 1;
                tempObject.transform.localScale = new Vector3(delBoardPixelSizeX, 1f, 1f);
            }

            // Horizontal line i sits i tiles above the bottom edge of the board; the vertical
            // lines below do the same from the left edge.
            tempObject.transform.position = new Vector3(tileRenderer.transform.position.x, tileRenderer.bounds.min.y + delTileSize * i);
            horizontalGridLineList.Add(tempObject.transform);
        }

        for (int i = 0; i <= tileTexture2D.width; i++)
        {
            var tempObject = GameObject.Instantiate(linePrefab, board);

            if (i % 5 == 0)
            {
                tempObject.GetComponent<SpriteRenderer>().color = thickLineColor;
                tempObject.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 2;
                tempObject.transform.localScale = new Vector3(thickLineWidth, delBoardPixelSizeY + thickLineWidth, 1f);
            }
            else
            {
                tempObject.GetComponent<SpriteRenderer>().color = lineColor;
                tempObject.GetComponent<SpriteRenderer>().sortingOrder = tileRenderer.sortingOrder + 1;
                tempObject.transform.localScale = new Vector3(1f, delBoardPixelSizeY, 1f);
            }

            tempObject.transform.position = new Vector3(tileRenderer.bounds.min.x + delTileSize * i, tileRenderer.transform.position.y);
            verticalGridLineList.Add(tempObject.transform);
        }
    }

    /// <summary>
    /// Places the existing lines again after the board size or position changes. It relies on list
    /// index i still being grid line i.
    /// </summary>
    private void SetGridlineTransform()
    {
        for (int i = 0; i < horizontalGridLineList.Count; i++)
        {
            // New length = board length plus the line's own thickness, which is taken from its
            // current scale, so thick lines keep their 1.3 overhang.
            horizontalGridLineList[i].localScale = new Vector3(delBoardPixelSizeX + horizontalGridLineList[i].localScale.y, horizontalGridLineList[i].localScale.y, horizontalGridLineList[i].localScale.z);
            horizontalGridLineList[i].position = new Vector3(tileRenderer.transform.position.x, tileRenderer.bounds.min.y + delTileSize * i);
        }

        for (int i = 0; i < verticalGridLineList.Count; i++)
        {
            verticalGridLineList[i].localScale = new Vector3(verticalGridLineList[i].localScale.x, delBoardPixelSizeY + verticalGridLineList[i].localScale.x, verticalGridLineList[i].localScale.z);
            verticalGridLineList[i].position = new Vector3(tileRenderer.bounds.min.x + delTileSize * i, tileRenderer.transform.position.y);
        }
    }
}
