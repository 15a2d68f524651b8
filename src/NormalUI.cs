/*
 * Drives the stage-select screen for one normal-mode category. It shows the scroll view of stage
 * cards for the category held in GameManager and draws each card as cleared, not cleared, or newly
 * cleared. It also fills a circular award ring from the number of cleared stages and divisions.
 * Start loads the award list JSON, wires the buttons and calls SetContent; SetContent walks every
 * card of all three scroll views in step with the image-info dictionary, then picks the current
 * award from the running clear count. GameManager.PrevNormalClearCount carries the count between
 * calls: SetContent passes the old value to the AwardAnim coroutine, which fills the gained marks
 * one by one, then stores the new total, while HomeButton resets it to -1. bIsClick links
 * PageButton and OnSelectionPageChangedEvent so that a button press and a swipe play different
 * sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// SetContent indexes the three scroll views, the eight-entry sprite arrays and the award widgets
/// directly, so these serialized references all have to be assigned in the scene.
/// </summary>
public class NormalUI : MonoBehaviour
{
    /// <summary>
    /// Made non-interactive, with its child icon swapped to _noAdsIconSprite, once bNoAds is set:
    /// both at Start and right after a successful purchase.
    /// </summary>
    [SerializeField]
    private Button _noAdsButton;
    [SerializeField]
    private Sprite _noAdsIconSprite;
    [SerializeField]
    private Button _homeButton;

    /// <summary>
    /// Shows sizeTextSprites[0], [1] or [2] for category "10", "15" or "20", resized to the
    /// sprite's native size.
    /// </summary>
    [SerializeField]
    private Image sizeTextImage;
    [SerializeField]
    private Button prevButton;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Sprite[] sizeTextSprites;
    /// <summary>
    /// One view per category, in the order "10", "15", "20". Each has a HorizontalScrollSnap; its
    /// child 0 holds the pages, and each page's children are the stage cells. Only the current
    /// category's view is activated, but all three are walked so the image-info enumerator stays
    /// aligned with the cards.
    /// </summary>
    [SerializeField]
    private RectTransform[] stageScrollview;
    /// <summary>
    /// Page dots. For categories "15" and "20", every dot at an index at or past the view's page
    /// count is hidden, so a view with 4 pages keeps dots 0 to 3.
    /// </summary>
    [SerializeField]
    private Transform pagination;
    [SerializeField]
    private Text pageText;
    /// <summary>
    /// Eight sprites indexed by the size token in a cell sprite's name, in the order 1X1, 1X2, 1X3,
    /// 2X1, 2X2, 2X3, 3X1, 3X2. offButtonSprites uses the same order, and its names must keep the
    /// token, because the unlock effect looks the token up again on the off sprite.
    /// </summary>
    [SerializeField]
    private Sprite[] onButtonSprites;
    [SerializeField]
    private Sprite[] offButtonSprites;
    /// <summary>
    /// Put on an uncleared cell's child 0 when PlayerPrefs holds a key equal to that stage's image
    /// key.
    /// </summary>
    [SerializeField]
    private Sprite saveStateSprite;

    /// <summary>
    /// Set per award from Resources, using the entry's ImageName in the sprite path.
    /// </summary>
    [SerializeField]
    private SpriteRenderer awardBackgroundSpriteRenderer;
    /// <summary>
    /// Faded in and back out when the last mark of an award fills, then deactivated.
    /// </summary>
    [SerializeField]
    private SpriteRenderer _awardBackgroundChangeEffect;
    [SerializeField]
    private Image awardIconImage;
    /// <summary>
    /// Revealed once more than half the marks of an award are filled; awardIconImage is revealed
    /// when the last one fills.
    /// </summary>
    [SerializeField]
    private Image awardIconFrameImage;
    [SerializeField]
    private Image awardIconLineImage;
    [SerializeField]
    private Image _awardIconEffectImage;
    /// <summary>
    /// Ring of marks turned around this transform's position. Each mark's child 0 is its filled
    /// state, and only the first Count marks of the current award are active.
    /// </summary>
    [SerializeField]
    private Transform awardMarks;
    [SerializeField]
    private Text awardProgressText;
    /// <summary>
    /// Shown with a pop-in scale when an award completes; its child 0 then bobs up and down without
    /// end.
    /// </summary>
    [SerializeField]
    private Transform _gift;
    /// <summary>
    /// Activated by Start only when GameManager.IsNormalBigClear is false. While it is active,
    /// Escape does not leave the screen.
    /// </summary>
    public GameObject popup;

    [SerializeField]
    private GameObject _cardEffectPrefab;
    [SerializeField]
    private GameObject _awardExplosionEffectPrefab;
    [SerializeField]
    private GameObject _awardChangeStainGlassEffectPrefab;

    /// <summary>
    /// Faded to opaque before the Main scene loads.
    /// </summary>
    [SerializeField]
    private Image _fadeImage;

    /// <summary>
    /// Parsed award list: an array whose entries carry Category, Count and ImageName. The entries
    /// of one category are read in list order, and their Counts add up to cumulative thresholds.
    /// </summary>
    private JsonData _normalAwardListData;
    /// <summary>
    /// Set by PageButton and cleared by the next OnSelectionPageChangedEvent, so that the one page
    /// change following a button press skips the swipe sound.
    /// </summary>
    private bool bIsClick = false;

    private void Start()
    {
        // Must be loaded before SetContent runs, because both its award section and AwardAnim
        // index into this data.
        _normalAwardListData = JsonMapper.ToObject(Resources.Load<TextAsset>("NormalAwardList/NormalAwardList").text);

        // When bNoAds is already set, the button is left dead with the alternate icon and no click
        // listener is added.
        if (UserDatabase.userData.bNoAds)
        {
            _noAdsButton.interactable = false;
            _noAdsButton.GetComponent<UpdateImageColorOnPressed>().enabled = false;
            _noAdsButton.transform.GetChild(0).GetComponent<Image>().sprite = _noAdsIconSprite;
        }
        else
        {
            _noAdsButton.onClick.AddListener(NoAdsButton);
        }
        _homeButton.onClick.AddListener(HomeButton);

        // Both arrows share one handler. The scroll snap does the paging itself; this handler only
        // marks the next page event as a click.
        prevButton.onClick.AddListener(PageButton);
        nextButton.onClick.AddListener(PageButton);

        // Runs before the popup check, so the cards and award ring are built even when the popup
        // opens on top of them.
        SetContent();

        // The flag is set before the popup shows, so the popup appears only on a visit where the
        // flag was still false.
        if(!GameManager.Instance.IsNormalBigClear)
        {
            GameManager.Instance.IsNormalBigClear = true;
            popup.SetActive(true);
        }
    }

    private void Update()
    {
        if ( Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts as the home button only when that button's x scale is exactly 1 and the
            // popup is hidden. Any other scale, or an open popup, makes the key do nothing.
            if(_homeButton.transform.localScale.x == 1f && !popup.activeSelf)
            {
                HomeButton();
            }
        }
    }

    /// <summary>
    /// Builds the screen in three passes. It shows the current category's view and restores its
    /// saved page, then draws every card of that view while totalling cleared units into
    /// clearCount. Finally it picks the award whose cumulative threshold the previous count has not
    /// reached and starts AwardAnim for the gain. A category other than "10", "15" or "20"
    /// activates no view, draws no card and sets no award.
    /// </summary>
    private void SetContent()
    {
        // Category "10" skips the pagination loop the other two run, so all of its dots stay as
        // placed in the scene.
        if (GameManager.Instance.Category.Equals("10"))
        {
            sizeTextImage.sprite = sizeTextSprites[0];
            sizeTextImage.SetNativeSize();

            stageScrollview[0].gameObject.SetActive(true);
            
            // The saved page index is given to the scroll snap as its starting screen and to the
            // page label. With no saved key, the label shows page 0 as "01".
            if(PlayerPrefs.HasKey("Normal10curPage"))
            {
                stageScrollview[0].GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>().StartingScreen = PlayerPrefs.GetInt("Normal10curPage");
                OnSelectionPageChangedEvent(PlayerPrefs.GetInt("Normal10curPage"));
            }
            else
            {
                OnSelectionPageChangedEvent(0);
            }
        }
        else if (GameManager.Instance.Category.Equals("15"))
        {
            sizeTextImage.sprite = sizeTextSprites[1];
            sizeTextImage.SetNativeSize();

            stageScrollview[1].gameObject.SetActive(true);

            // Hides the dots past this view's page count; e.g. 3 pages and 5 dots hides dots 3 and
            // 4.
            for (int i = stageScrollview[1].GetChild(0).childCount; i < pagination.childCount; i++)
            {
                pagination.GetChild(i).gameObject.SetActive(false);
            }

            if (PlayerPrefs.HasKey("Normal15curPage"))
            {
                stageScrollview[1].GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>().StartingScreen = PlayerPrefs.GetInt("Normal15curPage");
                OnSelectionPageChangedEvent(PlayerPrefs.GetInt("Normal15curPage"));
            }
            else
            {
                OnSelectionPageChangedEvent(0);
            }
        }
        else if (GameManager.Instance.Category.Equals("20"))
        {
            sizeTextImage.sprite = sizeTextSprites[2];
            sizeTextImage.SetNativeSize();

            stageScrollview[2].gameObject.SetActive(true);

            for (int i = stageScrollview[2].GetChild(0).childCount; i < pagination.childCount; i++)
            {
                pagination.GetChild(i).gameObject.SetActive(false);
            }

            if (PlayerPrefs.HasKey("Normal20curPage"))
            {
                stageScrollview[2].GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>().StartingScreen = PlayerPrefs.GetInt("Normal20curPage");
                OnSelectionPageChangedEvent(PlayerPrefs.GetInt("Normal20curPage"));
            }
            else
            {
                OnSelectionPageChangedEvent(0);
            }
        }

        // The OnSelectionPageChangedEvent calls above ran with bIsClick false and so started the
        // Whip sound; stopping it here keeps the screen from opening with a swipe sound.
        SoundManager.Instance.StopSFX("Whip");

        // The dictionary is walked in step with the cards. Each Content cell, across all three
        // views in view, page and child order, takes the next entry, so the dictionary order must
        // match that card order and hold at least as many entries as there are cells.
        var dicIter = ImageInfoManager.Instance.normalImageInfoContainer.GetEnumerator();

        // Counts cleared units of the current category. Each completed division of a divided stage
        // counts one, and an undivided stage counts one when cleared.
        var clearCount = 0;

        // Start offset for the card unlock effects, grown by 0.1 s per newly cleared card so the
        // effects play one after another.
        float delay = 0f;
        for (int scrollNum = 0; scrollNum < stageScrollview.Length; scrollNum++)
        {
            bool allCleared = true;
            for (int pageNum = 0; pageNum < stageScrollview[scrollNum].GetChild(0).childCount; pageNum++)
            {
                for (int i = 0; i < stageScrollview[scrollNum].GetChild(0).GetChild(pageNum).childCount; i++)
                {
                    Content content = stageScrollview[scrollNum].GetChild(0).GetChild(pageNum).GetChild(i).GetComponent<Content>();
                    Image contentImage = stageScrollview[scrollNum].GetChild(0).GetChild(pageNum).GetChild(i).GetComponent<Image>();
                    
                    // Children without a Content component are skipped and do not advance the
                    // enumerator.
                    if (content)
                    {
                        // MoveNext runs for every cell, not only those of the active view, so the
                        // entries belonging to the other views are stepped past.
                        dicIter.MoveNext();
                        if ((GameManager.Instance.Category.Equals("10") && scrollNum == 0) ||
                        (GameManager.Instance.Category.Equals("15") && scrollNum == 1) ||
                        (GameManager.Instance.Category.Equals("20") && scrollNum == 2))
                        {
                            // Only cells of the active view get the back reference and their image
                            // key; cells of the other views are left untouched.
                            content.normalUI = this;
                            content.imageKey = dicIter.Current.Key;

                            // A key in ClearKeys marks a stage cleared since the cards were last
                            // drawn. It is removed here so its unlock effect plays once. The card
                            // is first drawn in its off state, then switched to its cleared look
                            // when the effect finishes.
                            if (GameManager.Instance.ClearKeys.Contains(dicIter.Current.Key.ToString()))
                            {
                                GameManager.Instance.ClearKeys.Remove(dicIter.Current.Key.ToString());

                                // The size token in the current sprite's name picks the off sprite
                                // of the same shape; a name with none of the eight tokens keeps
                                // its sprite.
                                if (contentImage.sprite.name.Contains("1X1"))
                                {
                                    contentImage.sprite = offButtonSprites[0];
                                }
                                else if (contentImage.sprite.name.Contains("1X2"))
                                {
                                    contentImage.sprite = offButtonSprites[1];
                                }
                                else if (contentImage.sprite.name.Contains("1X3"))
                                {
                                    contentImage.sprite = offButtonSprites[2];
                                }
                                else if (contentImage.sprite.name.Contains("2X1"))
                                {
                                    contentImage.sprite = offButtonSprites[3];
                                }
                                else if (contentImage.sprite.name.Contains("2X2"))
                                {
                                    contentImage.sprite = offButtonSprites[4];
                                }
                                else if (contentImage.sprite.name.Contains("2X3"))
                                {
                                    contentImage.sprite = offButtonSprites[5];
                                }
                                else if (contentImage.sprite.name.Contains("3X1"))
                                {
                                    contentImage.sprite = offButtonSprites[6];
                                }
                                else if (contentImage.sprite.name.Contains("3X2"))
                                {
                                    contentImage.sprite = offButtonSprites[7];
                                }
                                contentImage.SetNativeSize();

                                // Child 0 is shown for the not-yet-cleared state and children 1
                                // and 2 for the cleared state; the effect's OnComplete swaps them.
                                contentImage.transform.GetChild(0).gameObject.SetActive(true);
                                contentImage.transform.GetChild(1).gameObject.SetActive(false);
                                contentImage.transform.GetChild(2).gameObject.SetActive(false);

                                // Cells that are not isOne show completed divisions over total;
                                // e.g. divisions [true, false, true] read "2 / 3".
                                if (!content.isOne)
                                {
                                    int completeDivisionCount = 0;
                                    for (int j = 0; j < UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision.Count; j++)
                                    {
                                        if (UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision[j])
                                        {
                                            completeDivisionCount += 1;
                                        }
                                    }
                                    content.completeDivisionText.text = string.Format("{0} / {1}", completeDivisionCount, UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision.Count);
                                }

                                // The effect is parented beside the card, placed on it and sized
                                // to it. It starts at scale zero, so it stays invisible during its
                                // delay.
                                GameObject cardEffect = Instantiate(_cardEffectPrefab, content.transform.parent);
                                cardEffect.transform.position = content.transform.position;
                                cardEffect.transform.GetComponent<RectTransform>().sizeDelta = contentImage.rectTransform.sizeDelta;
                                cardEffect.transform.localScale = Vector3.zero;
                                
                                // Scales to 1.2 over 0.5 s after a 1 s base delay plus the
                                // stagger, so the first new card starts at 1.0 s and the second at
                                // 1.1 s. OnStart snaps the scale to 1 when the delay ends.
                                cardEffect.transform.DOScale(1.2f, 0.5f)
                                .SetDelay(delay + 1f)
                                .OnStart(delegate
                                {
                                    cardEffect.transform.localScale = Vector3.one;
                                })
                                .OnComplete(delegate
                                {
                                    // Runs after the off sprite was set above, so the token is
                                    // found in the off sprite's name and mapped to the on sprite
                                    // with the same index.
                                    if (contentImage.sprite.name.Contains("1X1"))
                                    {
                                        contentImage.sprite = onButtonSprites[0];
                                    }
                                    else if (contentImage.sprite.name.Contains("1X2"))
                                    {
                                        contentImage.sprite = onButtonSprites[1];
                                    }
                                    else if (contentImage.sprite.name.Contains("1X3"))
                                    {
                                        contentImage.sprite = onButtonSprites[2];
                                    }
                                    else if (contentImage.sprite.name.Contains("2X1"))
                                    {
                                        contentImage.sprite = onButtonSprites[3];
                                    }
                                    else if (contentImage.sprite.name.Contains("2X2"))
                                    {
                                        contentImage.sprite = onButtonSprites[4];
                                    }
                                    else if (contentImage.sprite.name.Contains("2X3"))
                                    {
                                        contentImage.sprite = onButtonSprites[5];
                                    }
                                    else if (contentImage.sprite.name.Contains("3X1"))
                                    {
                                        contentImage.sprite = onButtonSprites[6];
                                    }
                                    else if (contentImage.sprite.name.Contains("3X2"))
                                    {
                                        contentImage.sprite = onButtonSprites[7];
                                    }
                                    contentImage.SetNativeSize();

                                    contentImage.transform.GetChild(0).gameObject.SetActive(false);
                                    contentImage.transform.GetChild(1).gameObject.SetActive(true);
                                    contentImage.transform.GetChild(2).gameObject.SetActive(true);
                                    // Content.SetContent is called only after the swap, once the
                                    // effect has reached full size.
                                    contentImage.GetComponent<Content>().SetContent();

                                    // The effect shrinks back to 1 while fading out over 0.5 s,
                                    // and is destroyed when the fade ends.
                                    cardEffect.transform.DOScale(1f, 0.5f);

                                    cardEffect.GetComponent<Image>().DOFade(0f, 0.5f)
                                    .OnComplete(delegate
                                    {
                                        Destroy(cardEffect);
                                    });
                                });

                                delay += 0.1f;
                            }
                            else if (UserDatabase.userData.mapData[dicIter.Current.Key].bClear)
                            {
                                // A stage cleared on an earlier visit is drawn directly, with no
                                // effect.
                                content.SetContent();
                            }
                            else
                            {
                                // 스테이지가 하나라도 클리어 안됐음
                                allCleared = false;

                                // Same token lookup as for new clears, but these cards stay in the
                                // off state and get no effect.
                                if (contentImage.sprite.name.Contains("1X1"))
                                {
                                    contentImage.sprite = offButtonSprites[0];
                                }
                                else if (contentImage.sprite.name.Contains("1X2"))
                                {
                                    contentImage.sprite = offButtonSprites[1];
                                }
                                else if (contentImage.sprite.name.Contains("1X3"))
                                {
                                    contentImage.sprite = offButtonSprites[2];
                                }
                                else if (contentImage.sprite.name.Contains("2X1"))
                                {
                                    contentImage.sprite = offButtonSprites[3];
                                }
                                else if (contentImage.sprite.name.Contains("2X2"))
                                {
                                    contentImage.sprite = offButtonSprites[4];
                                }
                                else if (contentImage.sprite.name.Contains("2X3"))
                                {
                                    contentImage.sprite = offButtonSprites[5];
                                }
                                else if (contentImage.sprite.name.Contains("3X1"))
                                {
                                    contentImage.sprite = offButtonSprites[6];
                                }
                                else if (contentImage.sprite.name.Contains("3X2"))
                                {
                                    contentImage.sprite = offButtonSprites[7];
                                }

                                // A PlayerPrefs key equal to the stage key switches child 0 to
                                // saveStateSprite at its native size; otherwise child 0 keeps its
                                // scene sprite.
                                if (PlayerPrefs.HasKey(dicIter.Current.Key.ToString()))
                                {
                                    contentImage.transform.GetChild(0).GetComponent<Image>().sprite = saveStateSprite;
                                    contentImage.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                                }

                                contentImage.transform.GetChild(0).gameObject.SetActive(true);
                                contentImage.transform.GetChild(1).gameObject.SetActive(false);
                                contentImage.transform.GetChild(2).gameObject.SetActive(false);

                                if (!content.isOne)
                                {
                                    int completeDivisionCount = 0;
                                    for (int j = 0; j < UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision.Count; j++)
                                    {
                                        if (UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision[j])
                                        {
                                            completeDivisionCount += 1;
                                        }
                                    }
                                    content.completeDivisionText.text = string.Format("{0} / {1}", completeDivisionCount, UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision.Count);
                                }
                            }

                            // Runs for every card of the active view in all three states. Divided
                            // stages add their completed divisions whether or not bClear is set;
                            // bClear counts only for stages with an empty completeDivision list.
                            if (UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision.Count != 0)
                            {
                                for (int j = 0; j < UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision.Count; j++)
                                {
                                    if (UserDatabase.userData.mapData[dicIter.Current.Key].completeDivision[j])
                                    {
                                        clearCount += 1;
                                    }

                                }
                            }
                            else if (UserDatabase.userData.mapData[dicIter.Current.Key].bClear)
                            {
                                clearCount += 1;
                            }
                        }
                    }
                }
            }

            // allCleared is reset per scroll view and cleared by any unfinished stage. It only stays
            // meaningful for the active view, which is why unlocking is also gated on the
            // category.
            if (allCleared)
            {
                // This runs on every SetContent call in which all cards of the view are cleared,
                // so the unlock request repeats on each visit.
                if (GameManager.Instance.Category.Equals("10") && scrollNum == 0)
                {
                    SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_NORMAL_10");
                }
                else if (GameManager.Instance.Category.Equals("15") && scrollNum == 1)
                {
                    SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_NORMAL_15");
                }
                else if (GameManager.Instance.Category.Equals("20") && scrollNum == 2)
                {
                    SocialManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_NORMAL_20");
                }
            }
        }

        // -1 is the value HomeButton stores. The first SetContent after it takes the current count
        // as the previous one, so AwardAnim gets a gain of zero and the ring is shown without
        // animation.
        if (GameManager.Instance.PrevNormalClearCount == -1)
        {
            GameManager.Instance.PrevNormalClearCount = clearCount;
        }

        // The three category blocks differ only in the final sprite set, the final progress text,
        // and the list index that ends the award chain.
        if (GameManager.Instance.Category.Equals("10"))
        {
            int countStack = 0;
            bool endAward = true;
            int count = 0;
            int nextAwardNum = 0;
            // Walks the entries of this category in list order, adding each Count to countStack;
            // the first entry whose running total exceeds the previous clear count is the award in
            // progress. E.g. with Counts 5, 5, 10 and a previous count of 7, the totals are 5 then
            // 10, so the second entry is chosen with 2 of its 5 done.
            for (int i = 0; i < _normalAwardListData.Count; i++)
            {
                if (GameManager.Instance.Category.Equals(_normalAwardListData[i]["Category"].ToString()))
                {
                    count = int.Parse(_normalAwardListData[i]["Count"].ToString());
                    countStack += count;
                    if (GameManager.Instance.PrevNormalClearCount < countStack)
                    {
                        awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardbackground_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color1_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconFrameImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color2_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconLineImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_line_{0}", _normalAwardListData[i]["ImageName"]));
                        // The shown progress is count minus the remaining units; in the example, 5
                        // - (10 - 7) gives "2/5".
                        awardProgressText.text = string.Format("{0}/{1}", count - (countStack - GameManager.Instance.PrevNormalClearCount), count);

                        // Icon and frame start transparent. The frame is made visible only when
                        // the remaining units are at most half of count: 2 left of 5 passes (2.5
                        // >= 2), but 3 left does not.
                        awardIconImage.color = new Color(1, 1, 1, 0);
                        awardIconFrameImage.color = new Color(1, 1, 1, 0);
                        if (count * 0.5f >= countStack - GameManager.Instance.PrevNormalClearCount)
                        {
                            awardIconFrameImage.color = Color.white;
                        }

                        // The entry at list index 9 leaves nextAwardNum at 0, which AwardAnim
                        // reads as no next award. Otherwise the next entry of the whole list, not
                        // only of this category, is taken as the following award.
                        if (i != 9)
                        {
                            nextAwardNum = i + 1;
                        }

                        // The first count marks are shown, filled for indices below the done
                        // count. Each is turned around the ring's centre by -360/count times its
                        // index, e.g. 0, -72, -144, -216 and -288 degrees for count 5.
                        // RotateAround adds to the current pose, so this relies on the marks'
                        // layout as placed in the scene.
                        for (int j = 0; j < awardMarks.childCount; j++)
                        {
                            if (j < count)
                            {
                                awardMarks.GetChild(j).gameObject.SetActive(true);
                                if (j < count - (countStack - GameManager.Instance.PrevNormalClearCount))
                                {
                                    awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(true);
                                }
                                else
                                {
                                    awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(false);
                                }
                                awardMarks.GetChild(j).RotateAround(awardMarks.position, Vector3.forward, 360f / count * -j);
                            }
                            else
                            {
                                awardMarks.GetChild(j).gameObject.SetActive(false);
                            }
                        }
                        // break keeps later entries from overwriting the chosen award.
                        endAward = false;
                        break;
                    }
                }
            }

            // No entry's total exceeds the previous count, so every award of the category is done:
            // the fixed final set is shown fully coloured and no animation starts.
            if (endAward)
            {
                awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardbackground_Lamp");
                awardIconImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_color1_Lamp");
                awardIconFrameImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_color2_Lamp");
                awardIconLineImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_line_Lamp");
                awardProgressText.text = "20/20";
                awardIconImage.color = Color.white;
                awardIconFrameImage.color = Color.white;
            }
            else
            {
                // AwardAnim gets the previous count as it was before the last statement of SetContent
                // (PrevNormalClearCount = clearCount) overwrites it.
                StartCoroutine(AwardAnim(clearCount, count, nextAwardNum, countStack, GameManager.Instance.PrevNormalClearCount));
            }
        }
        else if (GameManager.Instance.Category.Equals("15"))
        {
            // Same search as the "10" block, with its own final set and end index.
            int countStack = 0;
            bool endAward = true;
            int count = 0;
            int nextAwardNum = 0;
            for (int i = 0; i < _normalAwardListData.Count; i++)
            {
                if (GameManager.Instance.Category.Equals(_normalAwardListData[i]["Category"].ToString()))
                {
                    count = int.Parse(_normalAwardListData[i]["Count"].ToString());
                    countStack += count;
                    if (GameManager.Instance.PrevNormalClearCount < countStack)
                    {
                        awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardbackground_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color1_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconFrameImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color2_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconLineImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_line_{0}", _normalAwardListData[i]["ImageName"]));
                        awardProgressText.text = string.Format("{0}/{1}", count - (countStack - GameManager.Instance.PrevNormalClearCount), count);
                        awardIconImage.color = new Color(1, 1, 1, 0);
                        awardIconFrameImage.color = new Color(1, 1, 1, 0);
                        if (count * 0.5f >= countStack - GameManager.Instance.PrevNormalClearCount)
                        {
                            awardIconFrameImage.color = Color.white;
                        }

                        // Here it is list index 15 that leaves nextAwardNum at 0.
                        if (i != 15)
                        {
                            nextAwardNum = i + 1;
                        }

                        for (int j = 0; j < awardMarks.childCount; j++)
                        {
                            if (j < count)
                            {
                                awardMarks.GetChild(j).gameObject.SetActive(true);
                                if (j < count - (countStack - GameManager.Instance.PrevNormalClearCount))
                                {
                                    awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(true);
                                }
                                else
                                {
                                    awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(false);
                                }
                                awardMarks.GetChild(j).RotateAround(awardMarks.position, Vector3.forward, 360f / count * -j);
                            }
                            else
                            {
                                awardMarks.GetChild(j).gameObject.SetActive(false);
                            }
                        }
                        endAward = false;
                        break;
                    }
                }
            }

            if (endAward)
            {
                // Fixed final set and text for category "15" once all of its awards are done.
                awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardbackground_Pillar");
                awardIconImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_color1_Pillar");
                awardIconFrameImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_color2_Pillar");
                awardIconLineImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_line_Pillar");
                awardProgressText.text = "15/15";
                awardIconImage.color = Color.white;
                awardIconFrameImage.color = Color.white;
            }
            else
            {
                StartCoroutine(AwardAnim(clearCount, count, nextAwardNum, countStack, GameManager.Instance.PrevNormalClearCount));
            }
        }
        else if (GameManager.Instance.Category.Equals("20"))
        {
            // Same search again for category "20".
            int countStack = 0;
            bool endAward = true;
            int count = 0;
            int nextAwardNum = 0;
            for (int i = 0; i < _normalAwardListData.Count; i++)
            {
                if (GameManager.Instance.Category.Equals(_normalAwardListData[i]["Category"].ToString()))
                {
                    count = int.Parse(_normalAwardListData[i]["Count"].ToString());
                    countStack += count;
                    if (GameManager.Instance.PrevNormalClearCount < countStack)
                    {
                        awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardbackground_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color1_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconFrameImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color2_{0}", _normalAwardListData[i]["ImageName"]));
                        awardIconLineImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_line_{0}", _normalAwardListData[i]["ImageName"]));
                        awardProgressText.text = string.Format("{0}/{1}", count - (countStack - GameManager.Instance.PrevNormalClearCount), count);
                        awardIconImage.color = new Color(1, 1, 1, 0);
                        awardIconFrameImage.color = new Color(1, 1, 1, 0);
                        if (count * 0.5f >= countStack - GameManager.Instance.PrevNormalClearCount)
                        {
                            awardIconFrameImage.color = Color.white;
                        }

                        // Here it is list index 18 that leaves nextAwardNum at 0.
                        if (i != 18)
                        {
                            nextAwardNum = i + 1;
                        }

                        for (int j = 0; j < awardMarks.childCount; j++)
                        {
                            if (j < count)
                            {
                                awardMarks.GetChild(j).gameObject.SetActive(true);
                                if (j < count - (countStack - GameManager.Instance.PrevNormalClearCount))
                                {
                                    awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(true);
                                }
                                else
                                {
                                    awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(false);
                                }
                                awardMarks.GetChild(j).RotateAround(awardMarks.position, Vector3.forward, 360f / count * -j);
                            }
                            else
                            {
                                awardMarks.GetChild(j).gameObject.SetActive(false);
                            }
                        }
                        endAward = false;
                        break;
                    }
                }
            }

            if (endAward)
            {
                awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardbackground_Hydrangea");
                awardIconImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_color1_Hydrangea");
                awardIconFrameImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_color2_Hydrangea");
                awardIconLineImage.sprite = Resources.Load<Sprite>("NormalAwardList/stage_awardicon_line_Hydrangea");
                awardProgressText.text = "10/10";
                awardIconImage.color = Color.white;
                awardIconFrameImage.color = Color.white;
            }
            else
            {
                StartCoroutine(AwardAnim(clearCount, count, nextAwardNum, countStack, GameManager.Instance.PrevNormalClearCount));
            }
        }

        // Stored after AwardAnim was started with the old value, so a later SetContent, without
        // HomeButton in between, animates only what was gained since this one.
        GameManager.Instance.PrevNormalClearCount = clearCount;
    }

    /// <summary>
    /// Fills one mark per unit gained since prevClearCount, 0.1 s apart, after a 1 s wait. Each
    /// step bumps prevClearCount, fills the first active unfilled mark, updates the text, and
    /// checks whether the frame or the whole award is now earned. E.g. with count 5, countStack 10,
    /// prevClearCount 7 and clearCount 9, marks 2 and 3 fill, the text reads "3/5" then "4/5", and
    /// mark 2 reveals the frame.
    /// </summary>
    private IEnumerator AwardAnim(int clearCount, int count, int nextAwardNum, int countStack, int prevClearCount)
    {
        // The 1 s wait matches the 1 s base delay of the card unlock effects.
        yield return new WaitForSeconds(1f);
        int diffClearCount = clearCount - prevClearCount;

        while (diffClearCount > 0)
        {
            prevClearCount += 1;
            // Scans from the first mark on each step and stops at the first active mark whose fill
            // is off.
            for (int i = 0; i < awardMarks.childCount; i++)
            {
                Transform mark = awardMarks.GetChild(i);
                if (mark.gameObject.activeSelf && !mark.GetChild(0).gameObject.activeSelf)
                {
                    mark.GetChild(0).gameObject.SetActive(true);
                    mark.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                    mark.GetChild(0).GetComponent<Image>().DOFade(1f, 0.5f);

                    // DOText with zero duration sets the new progress at once; e.g. count 5,
                    // countStack 10 and prevClearCount 8 give "3/5".
                    awardProgressText.DOText(string.Format("{0}/{1}", count - (countStack - prevClearCount), count), 0);

                    GameObject fireEffect = Instantiate(_awardExplosionEffectPrefab, awardMarks);
                    fireEffect.transform.position = mark.position;
                    Destroy(fireEffect, 0.5f);
                    // The mark whose 1-based position first passes half of count reveals the
                    // frame. The zero-alpha test keeps the reveal from starting again once the
                    // frame is visible.
                    if (mark.GetSiblingIndex() + 1 > count * 0.5f && awardIconFrameImage.color.a == 0f)
                    {
                        GameObject changeEffect = Instantiate(_awardChangeStainGlassEffectPrefab);
                        changeEffect.transform.position = awardIconImage.transform.position;
                        Destroy(changeEffect, 1.2f);
                        awardIconFrameImage.DOFade(1f, 0.5f);
                    }
                    else if (mark.GetSiblingIndex() == count - 1)
                    {
                        // Filling the mark at index count - 1 completes the award. The icon fades
                        // in, and glow effects on the icon and background fade in after 0.7 s and
                        // back out.
                        if (awardIconImage.color.a == 0f)
                        {
                            GameObject changeEffect = Instantiate(_awardChangeStainGlassEffectPrefab);
                            changeEffect.transform.position = awardIconImage.transform.position;
                            Destroy(changeEffect, 1.2f);
                            awardIconImage.DOFade(1f, 0.5f);
                            _awardIconEffectImage.gameObject.SetActive(true);
                            _awardIconEffectImage.DOFade(1f, 0.5f).SetDelay(0.7f)
                            .OnComplete(delegate
                            {
                                _awardIconEffectImage.DOFade(0f, 0.5f)
                                .OnComplete(delegate
                                {
                                    _awardIconEffectImage.gameObject.SetActive(false);
                                });
                            });

                            _awardBackgroundChangeEffect.gameObject.SetActive(true);
                            _awardBackgroundChangeEffect.DOFade(1f, 0.5f).SetDelay(0.7f)
                            .OnComplete(delegate
                            {
                                _awardBackgroundChangeEffect.DOFade(0f, 0.5f)
                                .OnComplete(delegate
                                {
                                    _awardBackgroundChangeEffect.gameObject.SetActive(false);
                                });
                            });

                            // This wait holds the whole loop, so later units fill only after the
                            // completion effects have played.
                            yield return new WaitForSeconds(1.2f);
                            _gift.gameObject.SetActive(true);
                            _gift.DOScale(1f, 0.5f).SetEase(Ease.OutBack)
                            .OnComplete(delegate
                            {
                                // SetLoops(-1, Yoyo) keeps the bob running until the tween is
                                // killed.
                                _gift.GetChild(0).GetComponent<RectTransform>().DOAnchorPosY(4f, 1f).SetLoops(-1, LoopType.Yoyo);
                            });

                            // With nextAwardNum 0 the completed ring stays as it is, with all of
                            // its marks filled.
                            if(nextAwardNum != 0)
                            {
                                // Loads the next entry, adds its Count to countStack and redraws
                                // the ring empty; e.g. a next Count of 10 with countStack 20 and
                                // prevClearCount 10 shows "0/10".
                                count = int.Parse(_normalAwardListData[nextAwardNum]["Count"].ToString());
                                countStack += count;
                                awardBackgroundSpriteRenderer.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardbackground_{0}", _normalAwardListData[nextAwardNum]["ImageName"]));
                                awardIconImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color1_{0}", _normalAwardListData[nextAwardNum]["ImageName"]));
                                awardIconFrameImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_color2_{0}", _normalAwardListData[nextAwardNum]["ImageName"]));
                                awardIconLineImage.sprite = Resources.Load<Sprite>(string.Format("NormalAwardList/stage_awardicon_line_{0}", _normalAwardListData[nextAwardNum]["ImageName"]));
                                awardProgressText.text = string.Format("{0}/{1}", count - (countStack - prevClearCount), count);
                                awardIconImage.color = new Color(1, 1, 1, 0);
                                awardIconFrameImage.color = new Color(1, 1, 1, 0);
                                for (int j = 0; j < awardMarks.childCount; j++)
                                {
                                    if (j < count)
                                    {
                                        awardMarks.GetChild(j).gameObject.SetActive(true);
                                        // Each mark is reset to (0, 85) with no rotation before
                                        // turning, because RotateAround adds to the current pose
                                        // and the marks were already turned for the previous
                                        // count.
                                        awardMarks.GetChild(j).localPosition = new Vector3(0f, 85f);
                                        awardMarks.GetChild(j).localRotation = Quaternion.identity;
                                        awardMarks.GetChild(j).GetChild(0).gameObject.SetActive(false);
                                        awardMarks.GetChild(j).RotateAround(awardMarks.position, Vector3.forward, 360f / count * -j);
                                    }
                                    else
                                    {
                                        awardMarks.GetChild(j).gameObject.SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                    // One unit is used per filled mark. The break ends the scan, so the while loop
                    // starts the next unit from the first mark.
                    diffClearCount -= 1;
                    yield return new WaitForSeconds(0.1f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plays the button sound and sets bIsClick, so the page change that follows does not also play
    /// the swipe sound.
    /// </summary>
    private void PageButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        bIsClick = true;
    }

    /// <summary>
    /// Shows the page as a two-digit 1-based number: 0 gives "01" and 11 gives "12". Plays the Whip
    /// sound unless a page button set bIsClick; in that case it clears the flag for the next
    /// change.
    /// </summary>
    public void OnSelectionPageChangedEvent(int value)
    {
        pageText.text = string.Format("{0:D2}", value + 1);

        if (!bIsClick)
        {
            SoundManager.Instance.PlaySFX("Whip");
        }
        else
        {
            bIsClick = false;
        }
    }

    private void NoAdsButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        // Buys product 0 through PurchasingManager. Only when the callback reports success are the
        // banner and interstitial destroyed, bNoAds saved, and the button switched to the same
        // state Start gives it.
        PurchasingManager.Instance.BuyConsumable(0, delegate (bool value) {
            if (value)
            {
                AdmobManager.Instance.DestroyBanner();
                AdmobManager.Instance.DestroyInterstitial();
                UserDatabase.userData.bNoAds = true;
                UserDatabase.SaveUserData();
                _noAdsButton.interactable = false;
                _noAdsButton.GetComponent<UpdateImageColorOnPressed>().enabled = false;
                _noAdsButton.transform.GetChild(0).GetComponent<Image>().sprite = _noAdsIconSprite;
            }
        });
    }

    //홈버튼
    private void HomeButton()
    {
        // Resets PrevNormalClearCount to -1 so the next SetContent treats its count as the
        // baseline. It then fades the screen to opaque over 0.5 s and loads Main with
        // PrevSceneName cleared.
        SoundManager.Instance.PlaySFX("Button");

        GameManager.Instance.PrevNormalClearCount = -1;

        _fadeImage.gameObject.SetActive(true);
        _fadeImage.DOFade(1, 0.5f).OnComplete(delegate
        {
            GameManager.Instance.PrevSceneName = string.Empty;
            SceneManager.LoadScene("Main");
        });
    }
}
