/*
 * Drives the main menu. A main toggle opens a popup of three sub-toggles, and each sub-toggle
 * shows its own panel, hides the other two and swaps its mark sprite. Start wires all four
 * listeners, runs a first-run hint when Intro is 0 and scales the main toggle in. Update maps
 * Escape to closing the topmost open layer; once everything is closed, it slides out a banner that
 * must be showing before the app quits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainUI : UIManager
{
    [Header("전체 메인 토글")]
    [SerializeField]
    private Toggle _mainToggle;
    [SerializeField]
    private Transform _toggleCenterImage;
    [SerializeField]
    private GameObject _mainToggles;
    /// <summary>
    /// Index 0 marks a sub-toggle as on and index 1 as off. Each swap calls SetNativeSize, so the
    /// icon takes the size of its sprite.
    /// </summary>
    [SerializeField]
    private Sprite[] _markSprites;

    [SerializeField]
    private Toggle _optionToggle;
    [SerializeField]
    private Toggle _journyToggle;
    [SerializeField]
    private Toggle _dreamyToggle;

    [SerializeField]
    private GameObject _option;

    [SerializeField]
    private GameObject _journy;
    [SerializeField]
    private GameObject _dreamy;

    [SerializeField]
    private RectTransform _tapToFinish;

    [SerializeField]
    private ConfirmPopup _confirmPopup;


    /// <summary>
    /// Index 0 is the first-run hint, and index 1 appears once the main toggle opens. Index 1 is
    /// hidden when the dreamy toggle turns on.
    /// </summary>
    [SerializeField]
    private Image[] _fingerImage;
    [SerializeField]
    private Transform _ment;

    // Use this for initialization
    void Start()
    {
        SetUIEvents();

        // Intro is set to 1 at once, so this hint runs only on the first launch, and Main and
        // Journy read 1 from then on. A language outside the seven listed here leaves the message
        // text unchanged.
        if(PlayerPrefs.GetInt("Intro") == 0)
        {
            PlayerPrefs.SetInt("Intro", 1);

            _fingerImage[0].gameObject.SetActive(true);
            _fingerImage[0].DOFade(1.0f, 1.0f).SetLoops(-1, LoopType.Yoyo);

            if (ImageInfoManager.Instance.language == SystemLanguage.Korean)
                _ment.GetChild(1).GetComponent<Text>().text = "소녀에게 파랑새를 보내어 꿈의 끝으로 인도하세요";
            else if (ImageInfoManager.Instance.language == SystemLanguage.English)
                _ment.GetChild(1).GetComponent<Text>().text = "Send a bluebird to lead the girl to the end of the dream.";
            else if (ImageInfoManager.Instance.language == SystemLanguage.Japanese)
                _ment.GetChild(1).GetComponent<Text>().text = "少女たちに青い鳥を送り、目覚めさせてください";
            else if(ImageInfoManager.Instance.language == SystemLanguage.German)
                _ment.GetChild(1).GetComponent<Text>().text = "Sende einen blauen Vogel aus, der das Mädchen zum Ende des Traums führt.";
            else if(ImageInfoManager.Instance.language == SystemLanguage.French)
                _ment.GetChild(1).GetComponent<Text>().text = "Envoyez un oiseau bleu pour conduire la jeune fille à la fin de son rêve.";
            else if(ImageInfoManager.Instance.language == SystemLanguage.Spanish)
                _ment.GetChild(1).GetComponent<Text>().text = "Envía un azulejo para guiar a la niña hasta el final del sueño.";
            else if(ImageInfoManager.Instance.language == SystemLanguage.Russian)
                _ment.GetChild(1).GetComponent<Text>().text = "Пошлите синюю птицу, которая проведет девочку к концу сна.";

            _ment.gameObject.SetActive(true);

            // The three message parts fade in together after 0.5 s, and they fade out again when
            // the main toggle opens.
            _ment.GetChild(0).GetComponent<Image>().DOFade(1.0f, 0.5f).SetDelay(0.5f);
            _ment.GetChild(1).GetComponent<Text>().DOFade(1.0f, 0.5f).SetDelay(0.5f);
            _ment.GetChild(2).GetComponent<Image>().DOFade(1.0f, 0.5f).SetDelay(0.5f);
        }

        _mainToggle.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
    }

    private void Update()
    {
        // Each Escape press closes only the topmost layer: first the confirm popup, then any open
        // sub-panel, then the main toggle. When all of these are closed, the press works the
        // tap-to-finish banner.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(_confirmPopup.gameObject.activeSelf)
            {
                _confirmPopup.CloseButton();
            }
            else if (_optionToggle.isOn || _journyToggle.isOn || _dreamyToggle.isOn)
            {
                _optionToggle.isOn = false;
                _journyToggle.isOn = false;
                _dreamyToggle.isOn = false;
            }
            else if (_mainToggle.isOn)
            {
                _mainToggle.isOn = false;
            }
            else if (_tapToFinish.anchoredPosition.y > 190.0f)
            {
                // The banner rests near y 200. A first press slides it to -350 over 1 s, and it
                // returns to 200 after a further 3 s. DOKill drops earlier tweens so they don't
                // stack. A second press while the banner sits below -340 quits. A press while it
                // is between -340 and 190 does nothing.
                _tapToFinish.DOKill();
                _tapToFinish.DOAnchorPosY(-350.0f, 1.0f).OnComplete(() =>
                {
                    _tapToFinish.DOAnchorPosY(200.0f, 1.0f).SetDelay(3.0f);
                });
            }
            else if (_tapToFinish.anchoredPosition.y < -340.0f)
            {
                Application.Quit();
            }
        }
    }

    private void SetUIEvents()
    {
        _mainToggle.onValueChanged.AddListener(MainToggle);

        _optionToggle.onValueChanged.AddListener(OptionToggle);
        _journyToggle.onValueChanged.AddListener(JournyToggle);
        _dreamyToggle.onValueChanged.AddListener(DreamyToggle);
    }

    #region Main Toggle Method
    private void MainToggle(bool value)
    {
        SoundManager.Instance.PlaySFX("Button");

        if (value)
        {
            // 인트로가 끝난 후라면
            if (PlayerPrefs.GetInt("Intro") == 1)
            {
                // Start has already set Intro to 1, so this runs on every open. The first finger
                // gives way to the second, whose tween is killed and alpha reset so that repeated
                // opens restart one yo-yo loop. The first-run message fades out and is
                // deactivated.
                _fingerImage[0].gameObject.SetActive(false);
                _fingerImage[1].gameObject.SetActive(true);
                _fingerImage[1].DOKill();
                _fingerImage[1].color = new Color(1, 1, 1, 0.0f);

                _fingerImage[1].DOFade(1.0f, 1.0f).SetLoops(-1, LoopType.Yoyo);

                _ment.GetChild(0).GetComponent<Image>().DOFade(0.0f, 0.5f).OnComplete(()=>
                {
                    _ment.gameObject.SetActive(false);
                });
                _ment.GetChild(1).GetComponent<Text>().DOFade(0.0f, 0.5f);
                _ment.GetChild(2).GetComponent<Image>().DOFade(0.0f, 0.5f);
            }

            _mainToggles.SetActive(true);
            _toggleCenterImage.DORotateQuaternion(Quaternion.AngleAxis(-45.0f, Vector3.forward), 0.5f);

            _mainToggles.GetComponent<Popup>().Open();
        }
        else
        {
            // Setting each sub-toggle off fires its own listener only when it was on. That
            // listener closes its panel and swaps its mark before the toggle popup closes.
            OffOptionToggle();
            OffJournyToggle();
            OffDreamyToggle();

            _mainToggles.GetComponent<Popup>().Close();

            _toggleCenterImage.DORotateQuaternion(Quaternion.identity, 0.5f);
        }
    }
    #endregion

    #region Each Toggle Method
    private void OptionToggle(bool value)
    {
        SoundManager.Instance.PlaySFX("Button");

        if(value)
        {
            // The other two panels are shut with Popup.Off and deactivated before this one opens,
            // so only one panel shows at a time. Their toggles' isOn values are left unchanged.
            _journy.GetComponent<Popup>().Off();
            _journy.SetActive(false);
            _dreamy.GetComponent<Popup>().Off();
            _dreamy.SetActive(false);
            _option.SetActive(true);

            _option.GetComponent<Popup>().Open();

            _optionToggle.transform.GetChild(1).GetComponent<Image>().sprite = _markSprites[0];           
            _optionToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            _option.GetComponent<Popup>().Close();

            _optionToggle.transform.GetChild(1).GetComponent<Image>().sprite = _markSprites[1];
            _optionToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
        }

    }

    private void JournyToggle(bool value)
    {
        SoundManager.Instance.PlaySFX("Button");

        if (value)
        {
            _option.GetComponent<Popup>().Off();
            _option.SetActive(false);
            _dreamy.GetComponent<Popup>().Off();
            _dreamy.SetActive(false);
            _journy.SetActive(true);
 
            _journy.GetComponent<Popup>().Open();

            _journyToggle.transform.GetChild(1).GetComponent<Image>().sprite = _markSprites[0];
            _journyToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();

        }
        else
        {
            _journy.GetComponent<Popup>().Close();

            _journyToggle.transform.GetChild(1).GetComponent<Image>().sprite = _markSprites[1];
            _journyToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
        }
    }

    private void DreamyToggle(bool value)
    {
        SoundManager.Instance.PlaySFX("Button");

        if (value)
        {
            // Turning on the dreamy panel also hides the second finger hint.
            _fingerImage[1].gameObject.SetActive(false);
            _option.GetComponent<Popup>().Off();
            _option.SetActive(false);
            _journy.GetComponent<Popup>().Off();
            _journy.SetActive(false);
            _dreamy.SetActive(true);

            _dreamy.GetComponent<Popup>().Open();

            _dreamyToggle.transform.GetChild(1).GetComponent<Image>().sprite = _markSprites[0];
            _dreamyToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
        }
        else
        {
            _dreamy.GetComponent<Popup>().Close();

            _dreamyToggle.transform.GetChild(1).GetComponent<Image>().sprite = _markSprites[1];
            _dreamyToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
        }
    }
    #endregion

    /// <summary>
    /// The isOn setter fires the listener only when the value changes, so calling these methods on
    /// a toggle that is already off does nothing.
    /// </summary>
    public void OffOptionToggle()
    {
        _optionToggle.isOn = false;        
    }
    public void OffJournyToggle()
    {
        _journyToggle.isOn = false;
    }

    public void OffDreamyToggle()
    {
        _dreamyToggle.isOn = false;
    }
}
