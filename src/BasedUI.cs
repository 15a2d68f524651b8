/*
 * Runs a menu bar's controls. On Start it sets the sound and music toggles and their icons from
 * the saved "BGM" and "SFX" PlayerPrefs values, then attaches a handler to each control. If the
 * user data already records the no-ads purchase, it disables the no-ads button. Every handler
 * plays the "Button" sound effect first, then opens a Popup, switches audio, starts the purchase,
 * or fades out before loading the "Main" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class BasedUI : UIManager
{
	[Header("")]
	[SerializeField] private Toggle _optionToggle = null;
	[SerializeField] private GameObject optionUIs = null;
	[SerializeField] private Button _chapterButton = null;
	[SerializeField] private GameObject _dreamy = null;
	/// <summary>
	/// Index 0 is the icon shown while on and index 1 while off, both here and in SoundToggle.
	/// </summary>
	[SerializeField] private Sprite[] soundOnOffSprites = null;
	[SerializeField] private Sprite[] musicOnOffSprites = null;
    [SerializeField] private Toggle _soundToggle = null;
	[SerializeField] private Toggle _musicToggle = null;
	[SerializeField] private Button _noadsButton = null;
	[SerializeField] private Sprite _noAdsIconSprite = null;
    [SerializeField] private Button _homeButton = null;
	[SerializeField] private Image _fadeImage = null;

    void Start ()
	{
		SetUIEvents();
	}

    private void SetUIEvents ()
	{
		// Any value other than 1, including a missing key read as 0, counts as off. These isOn
		// values are set before the listeners are added below, so restoring them does not run
		// MusicToggle or SoundToggle.
		if(PlayerPrefs.GetInt("BGM") == 1)
		{
			_musicToggle.isOn = true;
			// The icon is the toggle's second child. SetNativeSize resizes it to each sprite's own
			// pixel size.
			_musicToggle.transform.GetChild(1).GetComponent<Image>().sprite = musicOnOffSprites[0];
			_musicToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}
		else
		{
			_musicToggle.isOn = false;
			_musicToggle.transform.GetChild(1).GetComponent<Image>().sprite = musicOnOffSprites[1];
			_musicToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}

		if(PlayerPrefs.GetInt("SFX") == 1)
		{
			_soundToggle.isOn = true;
			_soundToggle.transform.GetChild(1).GetComponent<Image>().sprite = soundOnOffSprites[0];
			_soundToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}
		else
		{
			_soundToggle.isOn = false;
			_soundToggle.transform.GetChild(1).GetComponent<Image>().sprite = soundOnOffSprites[1];
			_soundToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}

		_optionToggle.onValueChanged.AddListener(OptionToggle);
		_chapterButton.onClick.AddListener(ChapterButton);	
		_soundToggle.onValueChanged.AddListener(SoundToggle);
		_musicToggle.onValueChanged.AddListener(MusicToggle);

		// When the purchase is already recorded, no click listener is added, so the button stays
		// inert for this scene.
		if((bool)UserDatabase.userData.bNoAds)
		{
			_noadsButton.interactable = false;
			_noadsButton.transform.GetChild(0).GetComponent<Image>().sprite = _noAdsIconSprite;
		}
		else
		{
			_noadsButton.onClick.AddListener(NoAdsButton);
		}

		_homeButton.onClick.AddListener(HomeButton);
	}

	private void OptionToggle (bool value)
	{
		Singleton<SoundManager>.Instance.PlaySFX("Button", false);

		if(value)
		{
			optionUIs.SetActive(true);
			optionUIs.GetComponent<Popup>().Open();
		}
		else
		{
			// Only the opening path calls SetActive(true). Any hiding on close is left to Popup.
			optionUIs.GetComponent<Popup>().Close();
		}
	}

	private void ChapterButton ()
	{
		Singleton<SoundManager>.Instance.PlaySFX("Button", false);
		_dreamy.SetActive(true);
		_dreamy.GetComponent<Popup>().Open();
	}

	private void SoundToggle (bool value)
	{
		Singleton<SoundManager>.Instance.PlaySFX("Button", false);
		Singleton<SoundManager>.Instance.SetSFXOnOff(value);

		if(value)
		{
			_soundToggle.transform.GetChild(1).GetComponent<Image>().sprite = soundOnOffSprites[0];
			_soundToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}
		else
		{
			_soundToggle.transform.GetChild(1).GetComponent<Image>().sprite = soundOnOffSprites[1];
			_soundToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}
	}

	private void MusicToggle (bool value)
	{
		Singleton<SoundManager>.Instance.PlaySFX("Button", false);
		Singleton<SoundManager>.Instance.SetBGMOnOff(value);

		if(value)
		{
			_musicToggle.transform.GetChild(1).GetComponent<Image>().sprite = musicOnOffSprites[0];
			_musicToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}
		else
		{
			_musicToggle.transform.GetChild(1).GetComponent<Image>().sprite = musicOnOffSprites[1];
			_musicToggle.transform.GetChild(1).GetComponent<Image>().SetNativeSize();
		}
	}

	private void NoAdsButton ()
	{
		Singleton<SoundManager>.Instance.PlaySFX("Button", false);
		// Product 0 is bought asynchronously. Only a true result removes the banner and
		// interstitial ads and saves bNoAds, so later runs of SetUIEvents take the disabled
		// branch. On a false result nothing changes, and the button stays clickable.
		Singleton<PurchasingManager>.Instance.BuyConsumable(0, (result)=>{
			if(result)
			{
				Singleton<AdmobManager>.Instance.DestroyBanner();
			    Singleton<AdmobManager>.Instance.DestroyInterstitial();
			    UserDatabase.userData.bNoAds = true;
			    UserDatabase.SaveUserData();
        
			    _noadsButton.interactable = false;
			    // This repeats the startup disabled state and also turns off the press colour
			    // effect.
			    _noadsButton.GetComponent<UpdateImageColorOnPressed>().enabled = false;
			    _noadsButton.transform.GetChild(0).GetComponent<Image>().sprite = _noAdsIconSprite;
			}
		});
	}

	private void HomeButton ()
	{
		Singleton<SoundManager>.Instance.PlaySFX("Button", false);
		_fadeImage.gameObject.SetActive(true);
		// The fade image is activated, then its alpha tweens to 1 over 0.5 seconds. The scene
		// loads only once the tween completes.
		_fadeImage.DOFade(1, 0.5f).OnComplete(()=>{
			Singleton<GameManager>.Instance.PrevSceneName = "";
			SceneManager.LoadScene("Main");
		});
	}
}
