/*
 * Runs the result screen shown after a puzzle cell is cleared. Start parses the award list JSON,
 * counts this clear toward ad pacing, wires both buttons and calls SetResult to play the reveal.
 * Outside the HowTo scene, SetResult cuts the cleared cell out of the source image and, once the
 * buttons finish sliding in, runs the review-prompt and interstitial-ad checks. ListButton and
 * NextButton route by scene and read progress from UserDatabase and GameManager state (ImageKey,
 * GridIndex, Category, PrevSceneName). NextButton returns to Main when an award threshold was just
 * crossed; otherwise it loads Ingame with the next unfinished cell, or goes back to the previous
 * scene when none is left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using LitJson;

public class SuccessBoard : MonoBehaviour
{
    /// <summary>
    /// Indexed 0, 1 and 2 for Category "10", "15" and "20", so it needs at least three entries
    /// whenever one of those categories is active.
    /// </summary>
    [SerializeField] private Sprite[] sizeTextSprites;
    [SerializeField] private Image sizeTextImage;
    [SerializeField] private Image resultImage;
    [SerializeField] private Text resultText;
    [SerializeField] private Transform effectImage;
    [SerializeField] private RectTransform listButton;
    [SerializeField] private RectTransform nextButton;
    /// <summary>
    /// Activated only on the clear where the stored review counter equals
    /// GameManager.FirstReviewCount.
    /// </summary>
    [SerializeField] private GameObject reviewPopup;

    /// <summary>
    /// Parsed from the NormalAwardList text resource in Start and read only by NextButton; it is an
    /// array whose entries carry "Category" and "Count" fields.
    /// </summary>
    private JsonData _normalAwardListData;
  

    private void Start()
    {
        _normalAwardListData = JsonMapper.ToObject(Resources.Load<TextAsset>("NormalAwardList/NormalAwardList").text);
        // Every result screen shown, tutorial included, raises the stage-clear count that the ad
        // check in SetResult compares against; that check zeroes it whenever an ad is shown.
        ++Singleton<GameManager>.Instance.AdStageClearCount;
        listButton.GetComponent<Button>().onClick.AddListener(ListButton);
        nextButton.GetComponent<Button>().onClick.AddListener(NextButton);
        SetResult();

        // Sets the HowTo flag to 1 the first time a result screen appears; a value that is already
        // non-zero is left unchanged.
        if (PlayerPrefs.GetInt("HowTo") == 0)
        {
            PlayerPrefs.SetInt("HowTo", 1);
        }
    }

    /// <summary>
    /// Plays the clear sound and animates the reveal: the result image fills over 0.5 s after a 0.5
    /// s delay, an effect image fades in, slides to local x 100 and fades out, and the result text
    /// types out. The button slide-in is chained to the fill's completion, so the buttons only rise
    /// once the image is fully shown.
    /// </summary>
    private void SetResult()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Clear", false);

        // The tutorial path shows a fixed clue image and a fixed localised word, hides the size
        // label, and skips achievements, progress text, the review prompt and ads.
        if (SceneManager.GetActiveScene().name.Equals("HowTo"))
        {
            sizeTextImage.gameObject.SetActive(false);
            resultImage.sprite = Resources.Load<Sprite>("ClueImg");
            // Point filtering stops the small source texture from blurring when it is scaled up to
            // fill the result image.
            resultImage.sprite.texture.filterMode = FilterMode.Point;
            resultImage.type = Image.Type.Filled;
            resultImage.fillAmount = 0;
            resultImage.DOFillAmount(1, 0.5f).SetDelay(0.5f).OnComplete(() =>
            {
                // Each button's target Y is the banner height that AdmobManager returns for this
                // board's canvas height, plus 180.
                listButton.DOAnchorPosY(Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(GetComponent<RectTransform>().sizeDelta.y) + 180f, 0.5f);
                nextButton.DOAnchorPosY(Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(GetComponent<RectTransform>().sizeDelta.y) + 180f, 0.5f);
            });
            // The fade-in overlaps the 0.5 s wait, so the effect is visible before it slides, and
            // it fades out only after the slide ends.
            effectImage.GetComponent<Image>().DOFade(1f, 0.4f);
            effectImage.DOLocalMoveX(100f, 0.5f).SetDelay(0.5f).OnComplete(() =>
            {
                effectImage.GetComponent<Image>().DOFade(0f, 0.4f);
            });

            // Typing takes 0.2 s per character, so the 9-character default "high heel" types out
            // over 1.8 s.
            switch (Singleton<ImageInfoManager>.Instance.language)
            {
                case SystemLanguage.Korean:
                    resultText.DOText("하이힐", "하이힐".Length * 0.2f).SetDelay(0.5f);
                    break;
                case SystemLanguage.Japanese:
                    resultText.DOText("ハイヒール", "ハイヒール".Length * 0.2f).SetDelay(0.5f);
                    break;
                case SystemLanguage.French:
                    resultText.DOText("talon haut", "talon haut".Length * 0.2f).SetDelay(0.5f);
                    break;
                case SystemLanguage.German:
                    resultText.DOText("hoher Absatz", "hoher Absatz".Length * 0.2f).SetDelay(0.5f);
                    break;
                case SystemLanguage.Spanish:
                    resultText.DOText("tacón alto", "tacón alto".Length * 0.2f).SetDelay(0.5f);
                    break;
                case SystemLanguage.Russian:
                    resultText.DOText("Высокие каблуки", "Высокие каблуки".Length * 0.2f).SetDelay(0.5f);
                    break;
                default:
                    resultText.DOText("high heel", "high heel".Length * 0.2f).SetDelay(0.5f);
                    break;
            }
        }
        else
        {
            //업적
            if (Singleton<GameManager>.Instance.ImageKey / 1000 == 1)
            {
                // ImageKey / 1000 picks the achievement. A key such as 2005 gives 2 and unlocks
                // the second one, while keys below 1000 or from 4000 up, 10001 included, unlock
                // none.
                Singleton<SocialManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_10", null);
            }
            else if (Singleton<GameManager>.Instance.ImageKey / 1000 == 2)
            {
                Singleton<SocialManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_15", null);
            }
            else if (Singleton<GameManager>.Instance.ImageKey / 1000 == 3)
            {
                Singleton<SocialManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_20", null);
            }

            // Category picks the size label sprite; any other category leaves the label showing
            // its serialized sprite.
            if (Singleton<GameManager>.Instance.Category.Equals("10"))
            {
                sizeTextImage.sprite = sizeTextSprites[0];
                sizeTextImage.SetNativeSize();
            }
            else if (Singleton<GameManager>.Instance.Category.Equals("15"))
            {
                sizeTextImage.sprite = sizeTextSprites[1];
                sizeTextImage.SetNativeSize();
            }
            else if (Singleton<GameManager>.Instance.Category.Equals("20"))
            {
                sizeTextImage.sprite = sizeTextSprites[2];
                sizeTextImage.SetNativeSize();
            }

            // Images entered from Main are looked up in the normal container, and from any other
            // previous scene in the big-image container, both keyed by ImageKey.
            ImageInfo info = null;
            if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
            {
                info = Singleton<ImageInfoManager>.Instance.normalImageInfoContainer[Singleton<GameManager>.Instance.ImageKey];
            }
            else
            {
                info = Singleton<ImageInfoManager>.Instance.bigImageInfoContainer[Singleton<GameManager>.Instance.ImageKey];
            }

            // Copies the cleared cell out of the full image, which requires the source texture to
            // be readable. Cells are numbered row by row from the top while texture pixels start
            // at the bottom, so the row is flipped. With 4 cells per row, size 100 and height 400,
            // GridIndex 5 is column 1, row 1, read from x 100, y 400 - 2*100 = 200.
            Texture2D cellTexture = new Texture2D(info.size, info.size, TextureFormat.RGBA32, false);
            cellTexture.SetPixels(info.sprite.texture.GetPixels(
            (Singleton<GameManager>.Instance.GridIndex % (int)info.gridByCellCount.x) * info.size,
            info.height-((Singleton<GameManager>.Instance.GridIndex / (int)info.gridByCellCount.x) + 1) * info.size,
            info.size, info.size));
            cellTexture.filterMode = FilterMode.Point;
            // Apply uploads the copied pixels, so it has to come after SetPixels and before the
            // sprite is built.
            cellTexture.Apply();
            resultImage.sprite = Sprite.Create(cellTexture, new Rect(0, 0, info.size, info.size), new Vector2(0.5f, 0.5f));
            resultImage.type = Image.Type.Filled;
            resultImage.fillAmount = 0;
            // The review and ad checks run only after the fill and the next button's slide both
            // finish, so an interstitial never covers the reveal.
            resultImage.DOFillAmount(1, 0.5f).SetDelay(0.5f).OnComplete(() =>
            {
                listButton.DOAnchorPosY(Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(GetComponent<RectTransform>().sizeDelta.y) + 180f, 0.5f);
                nextButton.DOAnchorPosY(Singleton<AdmobManager>.Instance.GetBannerHeightInCanvas(GetComponent<RectTransform>().sizeDelta.y) + 180f, 0.5f).OnComplete(() =>
                {
                    // The first clear only creates the counter at 1, and later clears increment
                    // it. The popup opens only when the counter equals FirstReviewCount exactly,
                    // so a FirstReviewCount of 1 never matches and later clears past the target
                    // never reopen it.
                    if (!PlayerPrefs.HasKey("Review"))
                    {
                        PlayerPrefs.SetInt("Review", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Review", PlayerPrefs.GetInt("Review") + 1);

                        if (PlayerPrefs.GetInt("Review") == Singleton<GameManager>.Instance.FirstReviewCount)
                        {
                            reviewPopup.SetActive(true);
                        }
                    }

                    // Ads are skipped for players with bNoAds set, and for image 10001 once the
                    // first entry of chapterClearAnimList is true.
                    if (UserDatabase.userData.bNoAds == false)
                    {
                        if (Singleton<GameManager>.Instance.ImageKey != 10001 || UserDatabase.userData.chapterClearAnimList[0] == false)
                        {
                            // Below AdMaxTimeCount, an ad needs both a time count of at least
                            // AdMinTimeCount and at least AdThreadholdStageClearCount clears; at
                            // or above the maximum, it shows regardless of clears. For example,
                            // with minimum 60, maximum 180 and threshold 3, a time count of 90
                            // with 2 clears shows nothing, while a count of 200 shows an ad.
                            if (Singleton<GameManager>.Instance.AdTimeCount < Singleton<GameManager>.Instance.AdMaxTimeCount)
                            {
                                if (Singleton<GameManager>.Instance.AdTimeCount >= Singleton<GameManager>.Instance.AdMinTimeCount &&
                                Singleton<GameManager>.Instance.AdStageClearCount >= Singleton<GameManager>.Instance.AdThreadholdStageClearCount)
                                {
                                    // Both counters are zeroed before showing, so pacing restarts
                                    // from this ad.
                                    Singleton<GameManager>.Instance.AdTimeCount = 0;
                                    Singleton<GameManager>.Instance.AdStageClearCount = 0;
                                    Singleton<AdmobManager>.Instance.ShowInterstitial();
                                }
                            }
                            else
                            {
                                Singleton<GameManager>.Instance.AdTimeCount = 0;
                                Singleton<GameManager>.Instance.AdStageClearCount = 0;
                                Singleton<AdmobManager>.Instance.ShowInterstitial();
                            }
                        }
                    }
                });
            });
            effectImage.GetComponent<Image>().DOFade(1f, 0.4f);
            effectImage.DOLocalMoveX(100f, 0.5f).SetDelay(0.5f).OnComplete(()=>
            {
                effectImage.GetComponent<Image>().DOFade(0f, 0.4f);
            });

            // A fully cleared image shows its name in the current language, typed at 0.2 s per
            // character; an unfinished one shows cleared cells out of the total instead.
            if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].bClear == true)
            {
                resultText.DOText(info.name[Singleton<ImageInfoManager>.Instance.language], info.name[Singleton<ImageInfoManager>.Instance.language].Length * 0.2f).SetDelay(0.5f);
            }
            else
            {
                // count ends as the number of true entries in the current image's
                // completeDivision.
                int count = 0;

                for (int i = 0; i < UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count; i++)
                {
                    if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[i] == true)
                    {
                        count++;
                    }
                }

                if (Singleton<GameManager>.Instance.ImageKey == 10001)
                {
                    // Image 10001 shows count minus 22 over a fixed 3, so a count of 24 reads "2 /
                    // 3".
                    resultText.DOText(string.Format("{0} / 3", count - 22), 1.0f).SetDelay(0.5f);
                }
                else
                {
                    // For example, 5 of 16 cells done reads "5 / 16", typed over 1 s.
                    resultText.DOText(string.Format("{0} / {1}", count, UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count), 1).SetDelay(0.5f);        
                }

            }
        }
    }

    /// <summary>
    /// Leaves the result screen. In HowTo with Intro at 2, it loads DestSceneName, except that
    /// Chapter2 and Chapter3 go to Chapter1, Chapter5 to Chapter4 and Chapter7 to Chapter6; any
    /// other Intro value loads Main. NextButton repeats this HowTo routing.
    /// </summary>
    private void ListButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        if (SceneManager.GetActiveScene().name.Equals("HowTo"))
        {
            if (PlayerPrefs.GetInt("Intro") == 2)
            {
                if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2") ||
                    Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                {
                    SceneManager.LoadScene("Chapter1");
                }
                else if(Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                {
                    SceneManager.LoadScene("Chapter4");
                }
                else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                {
                    SceneManager.LoadScene("Chapter6");
                }
                else
                {
                    SceneManager.LoadScene(Singleton<GameManager>.Instance.DestSceneName);
                }
            }
            else
            {
                SceneManager.LoadScene("Main");
            }

        }
        else
        {
            // For keys below 10000, any unfinished cell sets IsNormalBigClear to false. Nothing
            // here sets it true, so a finished image leaves the flag as it was.
            if (Singleton<GameManager>.Instance.ImageKey < 10000)
            {
                for (int i = 0; i < UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count; i++)
                {
                    if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[i] == false)
                    {
                        Singleton<GameManager>.Instance.IsNormalBigClear = false;
                        break;
                    }
                }
            }

            // The target is read before PrevSceneName is overwritten with this scene's name;
            // swapping the two lines would reload this result scene.
            string prevSceneName = Singleton<GameManager>.Instance.PrevSceneName;
            Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(prevSceneName);
        }
    }

    /// <summary>
    /// Moves on after a clear. Outside HowTo, it first tallies progress per thousands group of keys
    /// and returns to Main if an award threshold was just crossed. Otherwise it finds the next
    /// unfinished cell, searching the current chapter for images entered from Main and only the
    /// current image for any other, and returns to the previous scene when nothing is left.
    /// </summary>
    private void NextButton()
    {
        Singleton<SoundManager>.Instance.PlaySFX("Button", false);

        if (SceneManager.GetActiveScene().name.Equals("HowTo"))
        {
            if (PlayerPrefs.GetInt("Intro") == 2)
            {
                if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2") ||
                    Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3"))
                {
                    SceneManager.LoadScene("Chapter1");
                }
                else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5"))
                {
                    SceneManager.LoadScene("Chapter4");
                }
                else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7"))
                {
                    SceneManager.LoadScene("Chapter6");
                }
                else
                {
                    SceneManager.LoadScene(Singleton<GameManager>.Instance.DestSceneName);
                }
            }
            else
            {
                SceneManager.LoadScene("Main");
            }
        }
        else
        {
            // clearCount holds totals for keys 1000–1999, 2000–2999 and 3000–3999. An image with
            // cells adds one per cleared cell, and an image with no cells adds one if bClear is
            // set. For example, 3 of 4 cells done plus a cleared cell-less image gives 4.
            int[] clearCount = new int[3];

            foreach (var data in Singleton<ImageInfoManager>.Instance.normalImageInfoContainer)
            {
                if (data.Key / 1000 == 1)
                {
                    if (UserDatabase.userData.mapData[data.Key].completeDivision.Count != 0)
                    {
                        for (int i = 0; i < UserDatabase.userData.mapData[data.Key].completeDivision.Count; i++)
                        {
                            if (UserDatabase.userData.mapData[data.Key].completeDivision[i] == true)
                            {
                                clearCount[0] += 1;
                            }
                        }
                    }
                    else if (UserDatabase.userData.mapData[data.Key].bClear == true)
                    {
                        clearCount[0] += 1;
                    }
                }
                else if (data.Key / 1000 == 2)
                {
                    if (UserDatabase.userData.mapData[data.Key].completeDivision.Count != 0)
                    {
                        for (int i = 0; i < UserDatabase.userData.mapData[data.Key].completeDivision.Count; i++)
                        {
                            if (UserDatabase.userData.mapData[data.Key].completeDivision[i] == true)
                            {
                                clearCount[1] += 1;
                            }
                        }
                    }
                    else if (UserDatabase.userData.mapData[data.Key].bClear == true)
                    {
                        clearCount[1] += 1;
                    }
                }
                else if (data.Key / 1000 == 3)
                {
                    if (UserDatabase.userData.mapData[data.Key].completeDivision.Count != 0)
                    {
                        for (int i = 0; i < UserDatabase.userData.mapData[data.Key].completeDivision.Count; i++)
                        {
                            if (UserDatabase.userData.mapData[data.Key].completeDivision[i] == true)
                            {
                                clearCount[2] += 1;
                            }
                        }
                    }
                    else if (UserDatabase.userData.mapData[data.Key].bClear == true)
                    {
                        clearCount[2] += 1;
                    }
                }
            }

            // Award checks and the chapter search run only for puzzles entered from Main.
            if (Singleton<GameManager>.Instance.PrevSceneName.Equals("Main"))
            {
                if (Singleton<GameManager>.Instance.Category.Equals("10"))
                {
                    // targetCount is a running sum of Count over this category's entries in file
                    // order, so each threshold is cumulative. Reaching a threshold that
                    // PrevNormalClearCount was still below sends the player back to Main. For
                    // example, counts 5 and 10 give thresholds 5 and 15, and going from 14 to 15
                    // clears crosses the second.
                    int targetCount = 0;
                    for (int i = 0; i < _normalAwardListData.Count; i++)
                    {
                        if (Singleton<GameManager>.Instance.Category.Equals(_normalAwardListData[i]["Category"].ToString()))
                        {
                            targetCount += int.Parse(_normalAwardListData[i]["Count"].ToString());

                            if (Singleton<GameManager>.Instance.PrevNormalClearCount < targetCount && clearCount[0] >= targetCount)
                            {
                                string prevSceneName = Singleton<GameManager>.Instance.PrevSceneName;
                                Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
                                SceneManager.LoadScene(prevSceneName);
                                return;
                            }
                        }
                    }
                }
                else if (Singleton<GameManager>.Instance.Category.Equals("15"))
                {
                    // Same cumulative check as above, against the 2000–2999 tally.
                    int targetCount = 0;
                    for (int i = 0; i < _normalAwardListData.Count; i++)
                    {
                        if (Singleton<GameManager>.Instance.Category.Equals(_normalAwardListData[i]["Category"].ToString()))
                        {
                            targetCount += int.Parse(_normalAwardListData[i]["Count"].ToString());

                            if (Singleton<GameManager>.Instance.PrevNormalClearCount < targetCount && clearCount[1] >= targetCount)
                            {
                                string prevSceneName = Singleton<GameManager>.Instance.PrevSceneName;
                                Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
                                SceneManager.LoadScene(prevSceneName);
                                return;
                            }
                        }
                    }
                }
                else if (Singleton<GameManager>.Instance.Category.Equals("20"))
                {
                    // Same cumulative check as above, against the 3000–3999 tally.
                    int targetCount = 0;
                    for (int i = 0; i < _normalAwardListData.Count; i++)
                    {
                        if (Singleton<GameManager>.Instance.Category.Equals(_normalAwardListData[i]["Category"].ToString()))
                        {
                            targetCount += int.Parse(_normalAwardListData[i]["Count"].ToString());

                            if (Singleton<GameManager>.Instance.PrevNormalClearCount < targetCount && clearCount[2] >= targetCount)
                            {
                                string prevSceneName = Singleton<GameManager>.Instance.PrevSceneName;
                                Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
                                SceneManager.LoadScene(prevSceneName);
                                return;
                            }
                        }
                    }
                }

                // Chapters are blocks of ten keys: (key - 1) / 10 puts keys 1–10 in chapter 0 and
                // 11–20 in chapter 1, and key 1005 gives 100.
                int chapter = (Singleton<GameManager>.Instance.ImageKey - 1) / 10;
                List<int> selectImageKeyList = new List<int>();

                // Advances to the first key in this chapter, then collects keys while they stay in
                // it. This assumes the container yields a chapter's keys next to each other.
                var enumerator = Singleton<ImageInfoManager>.Instance.normalImageInfoContainer.GetEnumerator();
                do
                {
                    enumerator.MoveNext();
                } while ((enumerator.Current.Key - 1) / 10 != chapter);

                while ((enumerator.Current.Key - 1) / 10 == chapter)
                {
                    selectImageKeyList.Add(enumerator.Current.Key);

                    if (!enumerator.MoveNext())
                    {
                        break;
                    }
                }

                // The search starts at the current image itself, wraps to the start of the
                // chapter list and ends at the image before the current one.
                int nextIndex = selectImageKeyList.IndexOf(Singleton<GameManager>.Instance.ImageKey);

                // Each chapter image is visited once, and the wrap check runs before indexing, so
                // nextIndex stays in range.
                for (int i = 0; i < selectImageKeyList.Count; i++)
                {
                    if (nextIndex > selectImageKeyList.Count - 1)
                    {
                        nextIndex = 0;
                    }

                    // An unfinished image with cells is searched from the current GridIndex,
                    // wrapping to 0, and the first incomplete cell becomes the next puzzle. For
                    // example, with 4 cells, GridIndex 3 and cells 3 and 0 done, it checks 3 and
                    // 0, then picks 1.
                    if (UserDatabase.userData.mapData[selectImageKeyList[nextIndex]].completeDivision.Count > 0 && UserDatabase.userData.mapData[selectImageKeyList[nextIndex]].bClear == false)
                    {
                        int gridIndex = Singleton<GameManager>.Instance.GridIndex;

                        for (int j = 0; j < UserDatabase.userData.mapData[selectImageKeyList[nextIndex]].completeDivision.Count; j++)
                        {
                            if (gridIndex > UserDatabase.userData.mapData[selectImageKeyList[nextIndex]].completeDivision.Count - 1)
                            {
                                gridIndex = 0;
                            }

                            if (UserDatabase.userData.mapData[selectImageKeyList[nextIndex]].completeDivision[gridIndex] == false)
                            {
                                Singleton<GameManager>.Instance.ImageKey = selectImageKeyList[nextIndex];
                                Singleton<GameManager>.Instance.GridIndex = gridIndex;
                                SceneManager.LoadScene("Ingame");
                                return;
                            }

                            ++gridIndex;
                        }
                    }
                    else if(Singleton<ImageInfoManager>.Instance.normalImageInfoContainer[selectImageKeyList[nextIndex]].gridByCellCount == Vector2.one && UserDatabase.userData.mapData[selectImageKeyList[nextIndex]].bClear == false)
                    {
                        // An image with no recorded cells is still playable when its grid is 1 by
                        // 1 and it is not cleared, and it starts at cell 0.
                        Singleton<GameManager>.Instance.ImageKey = selectImageKeyList[nextIndex];
                        Singleton<GameManager>.Instance.GridIndex = 0;
                        SceneManager.LoadScene("Ingame");
                        return;
                    }

                    ++nextIndex;
                }

                // No unfinished cell is left in the chapter, so the player returns to Main after
                // this scene is recorded.
                string prevScene = Singleton<GameManager>.Instance.PrevSceneName;
                Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
                SceneManager.LoadScene(prevScene);
            }
            else
            {
                // Images not entered from Main advance only within the same image, searching its
                // cells from the current GridIndex with wraparound and leaving ImageKey unchanged.
                int gridIndex = Singleton<GameManager>.Instance.GridIndex;

                for (int j = 0; j < UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count; j++)
                {
                    if (gridIndex > UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision.Count - 1)
                    {
                        gridIndex = 0;
                    }

                    if (UserDatabase.userData.mapData[Singleton<GameManager>.Instance.ImageKey].completeDivision[gridIndex] == false)
                    {
                        Singleton<GameManager>.Instance.GridIndex = gridIndex;

                        SceneManager.LoadScene("Ingame");
                        return;
                    }

                    ++gridIndex;
                }

                // Every cell of this image is done, so the player returns to the previous scene
                // after this scene is recorded.
                string prevScene = Singleton<GameManager>.Instance.PrevSceneName;
                Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;
                SceneManager.LoadScene(prevScene);
            }
        }
    }
}
