/*
 * Runs the options screen. It shows the saved sound, music, sign-in and language state, wires
 * every button and toggle, and swaps between the option panel and the language panel. The sign-in
 * state decides whether the achievements button can be used. Signing in also loads cloud data and
 * refreshes awards on the Main object. Confirming a reset replaces the user data with a fresh
 * record that keeps only the auto-login, ending and no-ads flags, deletes the per-category clear
 * counts and reloads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Option : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds the on icon and index 1 the off icon, for both sound and music.
    /// </summary>
    [SerializeField] private Sprite[] soundOnOffSprites = null;
    [SerializeField] private Sprite[] musicOnOffSprites = null;
    [SerializeField] private Toggle _soundToggle = null;
    [SerializeField] private Toggle _musicToggle = null;
    [SerializeField] private Button _socialButton = null;
    [SerializeField] private Button _howToButton = null;
    [SerializeField] private Button _languageButton = null;
    [SerializeField] private Button _awardButton = null;
    [SerializeField] private Button _resetButton = null;
    [SerializeField] private Button _backButton = null;

    [SerializeField] private GameObject _optionToggles = null;
    [SerializeField] private GameObject _languageToggles = null;
    [SerializeField] private Toggle _englishToggle = null;
    [SerializeField] private Toggle _koreanToggle = null;
    [SerializeField] private Toggle _russianToggle = null;
    [SerializeField] private Toggle _frenchToggle = null;
    [SerializeField] private Toggle _germanToggle = null;
    [SerializeField] private Toggle _spanishToggle = null;
    [SerializeField] private Toggle _japaneseToggle = null;
    /// <summary>
    /// Index 0 is shown while signed out and index 1 while signed in.
    /// </summary>
    [SerializeField] private Sprite[] _logInOutSprites = null;
    [SerializeField] private GameObject _confirmPopup = null;
    [SerializeField] private Main main = null;

    private void Start()
    {
        SetUIEvents();
    }

    private void SetUIEvents()
    {
        #region 초기 SFX 및 BGM 설정
        // The saved values are assigned to the toggles before any listener is added at the calls
        // below, so restoring the state plays no click and calls no SoundManager or language
        // setter. A missing key reads as 0, so sound or music then shows as off.
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            _soundToggle.isOn = true;
            _soundToggle.transform.GetChild(2).GetComponent<Image>().sprite = soundOnOffSprites[0];
            // SetNativeSize resizes the icon to the sprite just assigned; each sprite swap in this
            // class is followed by it.
            _soundToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            _soundToggle.isOn = false;
            _soundToggle.transform.GetChild(2).GetComponent<Image>().sprite = soundOnOffSprites[1];
            _soundToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }

        if (PlayerPrefs.GetInt("BGM") == 1)
        {
            _musicToggle.isOn = true;
            _musicToggle.transform.GetChild(2).GetComponent<Image>().sprite = musicOnOffSprites[0];
            _musicToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            _musicToggle.isOn = false;
            _musicToggle.transform.GetChild(2).GetComponent<Image>().sprite = musicOnOffSprites[1];
            _musicToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
        #endregion

        #region 초기 SocialButton 설정
        // While signed out, the achievements button is disabled and its icon is tinted to a
        // quarter of full brightness. SocialButton undoes this after a successful sign-in.
        if (SocialManager.Instance.IsAuthenticated())
        {
            // 현재 로그인 상태임
            _socialButton.transform.GetChild(1).GetComponent<Image>().sprite = _logInOutSprites[1];
        }
        else
        {
            // 현재 로그아웃 상태임
            _socialButton.transform.GetChild(1).GetComponent<Image>().sprite = _logInOutSprites[0];
            _awardButton.interactable = false;
            _awardButton.transform.GetChild(1).GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f);
        }
        #endregion

        _soundToggle.onValueChanged.AddListener(SoundToggle);
        _musicToggle.onValueChanged.AddListener(MusicToggle);
        _socialButton.onClick.AddListener(SocialButton);
        _howToButton.onClick.AddListener(HowToButton);
        _languageButton.onClick.AddListener(LanguageButton);
        _awardButton.onClick.AddListener(AwardButton);
        _resetButton.onClick.AddListener(ResetButton);
        _backButton.onClick.AddListener(BackButton);

        #region 초기 언어 설정
        // Only the toggle that matches the current language is switched on here.
        _englishToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.English ? true : false;
        _koreanToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.Korean ? true : false;
        _russianToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.Russian ? true : false;
        _frenchToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.French ? true : false;
        _germanToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.German ? true : false;
        _spanishToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.Spanish ? true : false;
        _japaneseToggle.isOn = ImageInfoManager.Instance.language == SystemLanguage.Japanese ? true : false;
        #endregion

        _englishToggle.onValueChanged.AddListener(EnglishToggle);
        _koreanToggle.onValueChanged.AddListener(KoreanToggle);
        _russianToggle.onValueChanged.AddListener(RussianToggle);
        _frenchToggle.onValueChanged.AddListener(FrenchToggle);
        _germanToggle.onValueChanged.AddListener(GermanToggle);
        _spanishToggle.onValueChanged.AddListener(SpanishToggle);
        _japaneseToggle.onValueChanged.AddListener(JapaneseToggle);

        // The reset action is stored on the popup now and runs only when the player presses
        // confirm in it.
        _confirmPopup.GetComponent<ConfirmPopup>().ConfirmButtonEvent = () =>
        {
            SoundManager.Instance.PlaySFX("Button");

            // Only these three flags carry over; every other field gets UserData's defaults.
            UserData userData = new UserData()
            {
                bAutoLogin = UserDatabase.userData.bAutoLogin,
                bEnding = UserDatabase.userData.bEnding,
                bNoAds = UserDatabase.userData.bNoAds
            };

            UserDatabase.userData = userData;
            // The blank record is saved before the scene reloads, so Main starts from the reset
            // data.
            UserDatabase.SaveUserData();

            // The clear counts for the three categories are kept in PlayerPrefs rather than in
            // UserData, so they are deleted separately.
            PlayerPrefs.DeleteKey("clearCount10");
            PlayerPrefs.DeleteKey("clearCount15");
            PlayerPrefs.DeleteKey("clearCount20");

            SceneManager.LoadScene("Main");
        };
    }

    private void SoundToggle(bool value)
    {
        // The click plays before the new setting is passed to SoundManager.
        SoundManager.Instance.PlaySFX("Button");

        SoundManager.Instance.SetSFXOnOff(value);

        // The icon follows the toggle value using the same on/off sprite indices as SetUIEvents.
        if (value)
        {
            _soundToggle.transform.GetChild(2).GetComponent<Image>().sprite = soundOnOffSprites[0];
            _soundToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            _soundToggle.transform.GetChild(2).GetComponent<Image>().sprite = soundOnOffSprites[1];
            _soundToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
    }

    private void MusicToggle(bool value)
    {
        SoundManager.Instance.PlaySFX("Button");

        SoundManager.Instance.SetBGMOnOff(value);

        if (value)
        {
            _musicToggle.transform.GetChild(2).GetComponent<Image>().sprite = musicOnOffSprites[0];
            _musicToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            _musicToggle.transform.GetChild(2).GetComponent<Image>().sprite = musicOnOffSprites[1];
            _musicToggle.transform.GetChild(2).GetComponent<Image>().SetNativeSize();
        }
    }

    private void SocialButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        // Signing out resets the icon and disables the achievements button, then saves bAutoLogin
        // as false.
        if (SocialManager.Instance.IsAuthenticated()) // 현재 상태가 인증이면
        {
            SocialManager.Instance.SignOut();

            _socialButton.transform.GetChild(1).GetComponent<Image>().sprite = _logInOutSprites[0];

            _awardButton.interactable = false;
            _awardButton.transform.GetChild(1).GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f);

            UserDatabase.userData.bAutoLogin = false;
            UserDatabase.SaveUserData();
        }
        else // 현재 상태가 인증 안되어있으면
        {
            // bAutoLogin is set before Initialize reports its result. The callback changes the UI
            // only when value is true, so a failed sign-in leaves the button as it was.
            UserDatabase.userData.bAutoLogin = true;
            SocialManager.Instance.Initialize((value) =>
           {
               if (value)
               {
                   // The cloud load is not awaited. The icon and achievements button update at
                   // once, and awards are refreshed only if the load succeeds.
                   SocialManager.Instance.LoadFromCloud((success) =>
                   {
                       // 클라우드에서 성공적으로 가져왔으면
                       if (success)
                       {
                           main.SetNormalAward();
                       }
                   });

                   _socialButton.transform.GetChild(1).GetComponent<Image>().sprite = _logInOutSprites[1];

                   _awardButton.interactable = true;
                   _awardButton.transform.GetChild(1).GetComponent<Image>().color = Color.white;
               }
           });
        }
    }

    private void HowToButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        // The previous scene name is cleared and Main is set as the destination before HowTo
        // loads.
        GameManager.Instance.PrevSceneName = "";
        GameManager.Instance.DestSceneName = "Main";
        SceneManager.LoadScene("HowTo");
    }

    private void LanguageButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        // The option panel and the language panel are shown one at a time. The back button is
        // visible only while the language panel is open, and BackButton reverses these steps.
        _optionToggles.GetComponent<Popup>().Off();
        _optionToggles.SetActive(false);

        _languageToggles.SetActive(true);
        _languageToggles.GetComponent<Popup>().Open();

        _backButton.gameObject.SetActive(true);
    }

    private void AwardButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        SocialManager.Instance.ShowAchievements();
    }

    private void ResetButton()
    {
        // Only Korean gets its own message; every other language uses the English one. The text is
        // set before the popup is opened so it shows from the start.
        switch (ImageInfoManager.Instance.language)
        {
            case SystemLanguage.Korean:
                // 3. 언어에 맞게 텍스트 변경
                _confirmPopup.GetComponent<ConfirmPopup>().DescString = "게임 초기화하면 모든 진행 내역이 사라집니다.\n진행하시겠습니까?";
                break;

            default:
                // 3. 언어에 맞게 텍스트 변경
                _confirmPopup.GetComponent<ConfirmPopup>().DescString = "Resetting will delete all your progress.\nAre you sure?";
                break;
        }

        SoundManager.Instance.PlaySFX("Button");

        _confirmPopup.SetActive(true);
        _confirmPopup.GetComponent<Popup>().Open();
    }

    private void BackButton()
    {
        SoundManager.Instance.PlaySFX("Button");

        _languageToggles.GetComponent<Popup>().Off();
        _languageToggles.SetActive(false);

        _optionToggles.SetActive(true);
        _optionToggles.GetComponent<Popup>().Open();

        _backButton.gameObject.SetActive(false);
    }

    private void EnglishToggle(bool value)
    {
        // Each language handler acts only when its toggle turns on. When a toggle turns off, it
        // plays no sound and the language is left unchanged.
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.English;
        }
    }

    private void KoreanToggle(bool value)
    {
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.Korean;
        }
    }

    private void RussianToggle(bool value)
    {
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.Russian;
        }
    }

    private void FrenchToggle(bool value)
    {
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.French;
        }
    }

    private void GermanToggle(bool value)
    {
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.German;
        }
    }

    private void SpanishToggle(bool value)
    {
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.Spanish;
        }
    }

    private void JapaneseToggle(bool value)
    {
        if (value)
        {
            SoundManager.Instance.PlaySFX("Button");

            ImageInfoManager.Instance.language = SystemLanguage.Japanese;
        }
    }
}
