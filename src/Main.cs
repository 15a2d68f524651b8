/*
 * Starts the main scene. On a first launch without auto-login and with network, it offers a guest
 * or Google login, and every path ends in SetMain. SetMain shows the main UI and a banner ad. It
 * then either goes straight to the normal-mode view when PrevSceneName is "Ingame", or runs
 * SetNormalAward. SetNormalAward counts cleared progress per difficulty, compares it with
 * cumulative thresholds from a JSON resource and animates the awards reached since the counts last
 * stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using LitJson;

public class Main : MonoBehaviour
{
    [SerializeField]
    private Image fadeImage;
    [SerializeField]
    private GameObject mainUI;

    [SerializeField]
    private GameObject normalUI;

    [SerializeField]
    private GameObject chapter1;

    [SerializeField]
    private Transform _normalAward;
    [SerializeField]
    private GameObject _getAwardEftPrefab;

    [SerializeField]
    private Button guestButton;
    [SerializeField]
    private Button loginButton;
    [SerializeField]
    private GameObject loadingText;

    /// <summary>
    /// Parsed award list, reloaded on each SetNormalAward call. Its entries are read in order by
    /// index, and each one supplies a Count field.
    /// </summary>
    JsonData _normalAwardListData;
    // Use this for initialization
    void Start()
    {
        // The guest and login choice appears only while Intro is 0, auto-login is off and the
        // network is reachable. In every other case SetMain runs at once.
        if (PlayerPrefs.GetInt("Intro") == 0 && UserDatabase.userData.bAutoLogin == false && Application.internetReachability != NetworkReachability.NotReachable)
        {
            guestButton.gameObject.SetActive(true);
            loginButton.gameObject.SetActive(true);

            if (ImageInfoManager.Instance.language == SystemLanguage.Korean)
            {
                guestButton.transform.GetChild(0).GetComponent<Text>().text = "게스트";
                loginButton.transform.GetChild(0).GetComponent<Text>().text = "구글\n로그인";
            }
            else
            {
                guestButton.transform.GetChild(0).GetComponent<Text>().text = "Guest";
                loginButton.transform.GetChild(0).GetComponent<Text>().text = "Google\nLogin";
            }

            // Both buttons shrink over 0.3 s. SetMain waits for the guest button's tween to
            // finish, so the main UI appears once that button is gone.
            guestButton.onClick.AddListener(() =>
            {
                guestButton.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    guestButton.gameObject.SetActive(false);
                    SetMain();
                });
                loginButton.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    loginButton.gameObject.SetActive(false);
                });
            });

            loginButton.onClick.AddListener(() =>
            {
                guestButton.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    guestButton.gameObject.SetActive(false);
                });
                loginButton.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    loginButton.gameObject.SetActive(false);
                });

                loadingText.SetActive(true);
                // Initialize reports its result through the callback. On success, the cloud data
                // is loaded before SetMain runs, and user data is saved here only if that load
                // reports failure. Either way bAutoLogin becomes true. When Initialize fails, the
                // data is saved at once, so later launches skip this choice.
                SocialManager.Instance.Initialize((value) =>
                {
                    if (value == true)
                    {
                        SocialManager.Instance.LoadFromCloud((success) =>
                        {
                            loadingText.SetActive(false);
                            SetMain();
                            UserDatabase.userData.bAutoLogin = true;

                            if (success == false)
                                UserDatabase.SaveUserData();
                        });
                    }
                    else
                    {
                        UserDatabase.userData.bAutoLogin = true;
                        UserDatabase.SaveUserData();
                        loadingText.SetActive(false);
                        SetMain();
                    }
                });
            });
        }
        else
        {
            SetMain();
        }

        // Checking first keeps the main music from restarting when it is already playing.
        if (!SoundManager.Instance.IsPlayBGM("Main"))
        {
            SoundManager.Instance.PlayBGM("Main", true);
        }

        fadeImage.DOFade(0.0f, 0.5f).SetDelay(0.5f).OnComplete(() =>
        {
            fadeImage.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Banner ads load only when bNoAds is false. When PrevSceneName is "Ingame", the award reveal
    /// is skipped: the camera jumps to the normal-mode x, and the normal popup opens in place of
    /// mainUI.
    /// </summary>
    private void SetMain()
    {
        mainUI.SetActive(true);

        if (UserDatabase.userData.bNoAds == false)
        {
            AdmobManager.Instance.LoadBanner();
            AdmobManager.Instance.ShowBanner();
        }

        if (GameManager.Instance.PrevSceneName.Equals("Ingame"))
        {
            Camera.main.transform.position = new Vector3(-10.76f, Camera.main.transform.position.y, Camera.main.transform.position.z);

            mainUI.SetActive(false);
            normalUI.SetActive(true);
            normalUI.GetComponent<Popup>().Open();
        }
        else
        {
            SetNormalAward();
        }
    }

    /// <summary>
    /// Counts progress per difficulty into normalLevel. It then shows each award tier whose
    /// cumulative threshold is reached and animates only the tiers passed since the stored count.
    /// </summary>
    public void SetNormalAward()
    {
        _normalAwardListData = JsonMapper.ToObject(Resources.Load<TextAsset>("NormalAwardList/NormalAwardList").text);
        int[] normalLevel = new int[3];
        // Walks the keys of normalImageInfoContainer and looks each one up in mapData, so mapData
        // needs an entry for every such key. Keys whose key / 1000 is not 1, 2 or 3 are skipped.
        // Each entry is counted by the same rule as Journy.SetProgressText.
        var accessor = Singleton<ImageInfoManager>.Instance.normalImageInfoContainer.GetEnumerator();
        while(accessor.MoveNext())
        {
            if (accessor.Current.Key / 1000 == 1)
            {
                if (UserDatabase.userData.mapData[accessor.Current.Key].completeDivision.Count != 0)
                {
                    for (int i = 0; i < UserDatabase.userData.mapData[accessor.Current.Key].completeDivision.Count; ++i)
                    {
                        if (UserDatabase.userData.mapData[accessor.Current.Key].completeDivision[i])
                            normalLevel[0] += 1;
                    }
                }
                else if (UserDatabase.userData.mapData[accessor.Current.Key].bClear == true)
                {
                    normalLevel[0] += 1;
                }
            }
            else if (accessor.Current.Key / 1000 == 2)
            {
                if (UserDatabase.userData.mapData[accessor.Current.Key].completeDivision.Count != 0)
                {
                    for (int i = 0; i < UserDatabase.userData.mapData[accessor.Current.Key].completeDivision.Count; ++i)
                    {
                        if (UserDatabase.userData.mapData[accessor.Current.Key].completeDivision[i])
                            normalLevel[1] += 1;
                    }
                }
                else if (UserDatabase.userData.mapData[accessor.Current.Key].bClear == true)
                {
                    normalLevel[1] += 1;
                }
            }
            else if (accessor.Current.Key / 1000 == 3)
            {
                if (UserDatabase.userData.mapData[accessor.Current.Key].completeDivision.Count != 0)
                {
                    for (int i = 0; i < UserDatabase.userData.mapData[accessor.Current.Key].completeDivision.Count; ++i)
                    {
                        if (UserDatabase.userData.mapData[accessor.Current.Key].completeDivision[i])
                            normalLevel[2] += 1;
                    }
                }
                else if (UserDatabase.userData.mapData[accessor.Current.Key].bClear == true)
                {
                    normalLevel[2] += 1;
                }
            }
        }

        // Missing counters start at 0, so on the first run every reached tier with a positive
        // threshold counts as new and gets the reveal.
        if (!PlayerPrefs.HasKey("clearCount10"))
            PlayerPrefs.SetInt("clearCount10", 0);
        if (!PlayerPrefs.HasKey("clearCount15"))
            PlayerPrefs.SetInt("clearCount15", 0);
        if (!PlayerPrefs.HasKey("clearCount20"))
            PlayerPrefs.SetInt("clearCount20", 0);

        int checkClear = 0;
        int jsonIndex = 0;
        int sum;
        int count = 0;
        float delayT = 0.0f;

        // Child i of _normalAward is difficulty i, paired with normalLevel[i] and one of the three
        // clearCount keys, so it can have at most three children.
        for(int i=0; i<_normalAward.childCount; ++i)
        {
            sum = 0;

            if (i == 0)
                checkClear = PlayerPrefs.GetInt("clearCount10");
            else if (i == 1)
                checkClear = PlayerPrefs.GetInt("clearCount15");
            else if (i == 2)
                checkClear = PlayerPrefs.GetInt("clearCount20");

            // jsonIndex runs across all difficulties, so the JSON entries must list every tier of
            // difficulty 0, then 1, then 2, one per child.
            for (int j=0; j<_normalAward.GetChild(i).childCount; ++j)
            {
                // sum adds up tier counts, which makes each threshold cumulative: counts 10, 20
                // and 30 give thresholds 10, 30 and 60. With normalLevel 35, the first two tiers
                // show. If the stored count was 25, only the tier at 30 is newly reached and
                // animated.
                count = int.Parse(_normalAwardListData[jsonIndex]["Count"].ToString());
                sum += count;
                Transform normalAwardObj = _normalAward.GetChild(i).GetChild(j);

                // Only reached tiers are activated here, and unreached ones keep whatever active
                // state they already have.
                if (normalLevel[i] >= sum)
                {
                    normalAwardObj.gameObject.SetActive(true);

                    if(checkClear < sum)
                    {
                        // Each sprite starts transparent while its effect fades in after delayT +
                        // 1 s. Then the sprite turns opaque, the effect fades out, and a burst
                        // prefab is spawned and destroyed after 1.5 s. awardSprite and effect are
                        // declared inside the loop, so each callback keeps its own pair.
                        for(int k=0; k<normalAwardObj.childCount; ++k)
                        {
                            SpriteRenderer awardSprite = normalAwardObj.GetChild(k).GetComponent<SpriteRenderer>();
                            SpriteRenderer effect = normalAwardObj.GetChild(k).GetChild(0).GetComponent<SpriteRenderer>();

                            awardSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                            effect.gameObject.SetActive(true);
                            effect.DOFade(1.0f, 0.5f).SetDelay(delayT + 1.0f).OnComplete(() =>
                            {
                                awardSprite.color = Color.white;
                                effect.DOFade(0.0f, 0.5f).OnComplete(() =>
                                {
                                    Destroy(Instantiate(_getAwardEftPrefab, awardSprite.transform.position, Quaternion.identity), 1.5f);
                                    effect.gameObject.SetActive(false);
                                });
                            });
                        }

                        // Adds 0.2 s for each newly reached tier, so the reveals play one after
                        // another across all difficulties.
                        delayT += 0.2f;
                    }
                }

                ++jsonIndex;
            }

            // Stores the current count so these tiers are not animated again on the next call.
            if (i == 0)
                PlayerPrefs.SetInt("clearCount10", normalLevel[i]);
            else if (i == 1)
                PlayerPrefs.SetInt("clearCount15", normalLevel[i]);
            else if (i == 2)
                PlayerPrefs.SetInt("clearCount20", normalLevel[i]);
        }
    }
}
