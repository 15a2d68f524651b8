/*
 * A paged storybook screen in which each child of _pages is one page, and the name of that page's
 * first child is parsed as a map id. The id selects the clear flag in UserDatabase and the
 * localized title and body in ImageInfoManager. Start prepares every page, wires the buttons,
 * fills the texts and fades in from black before starting the current page's animator. Next and
 * Prev, which the buttons and TouchSlide swipes both call, swap the active page, replay the
 * illustration and refresh the texts. Closing fades to black and returns to the scene stored in
 * GameManager.PrevSceneName.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class CollectionBook : UIManager {
    [Header("")]
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private Transform _pages;
    [SerializeField]
    private Image _effectImage;
    [SerializeField]
    private Transform _paination;
    [SerializeField]
    private Text _storyTitleText;
    [SerializeField]
    private Text _storyBodyText;
    [SerializeField]
    private Text _pageText;
    [SerializeField]
    private Button _nextButton;
    [SerializeField]
    private Button _prevButton;
    [SerializeField]
    private Button _afterStoryButton;
    [SerializeField]
    private GameObject _afterStoryPopup;
    [SerializeField]
    private Image _fadeImage;

    /// <summary>
    /// Index shared by _pages and _paination children; it starts at 0 and the navigation methods
    /// keep it between 0 and _pages.childCount - 1.
    /// </summary>
    private int currentPage;
    
    // Start is called before the first frame update
    private void Start() {
        // The n-th container entry is applied to the n-th page child, so the container's
        // enumeration order must match the page order and _pages needs at least as many children
        // as there are entries.
        var enumerator = Singleton<ImageInfoManager>.Instance.bigImageInfoContainer.GetEnumerator();
        var index = 0;

        while (enumerator.MoveNext()) {
            // The key must exist in mapData, or the lookup fails; a cleared map hides the page's
            // second child.
            if (UserDatabase.userData.mapData[enumerator.Current.Key].bClear) {
                _pages.GetChild(index).GetChild(1).gameObject.SetActive(false);
            }

            // Only the page at currentPage stays active; every other page is hidden.
            if (index == currentPage) {
                _pages.GetChild(index).gameObject.SetActive(true);
            } else {
                _pages.GetChild(index).gameObject.SetActive(false);
            }

            index++;
        }

        SetUIEvents();
        SetPage();

        // The page animation is held back until the 0.5 s fade-in completes, and the fade image is
        // then disabled. CloseButtonEvent turns it back on.
        _fadeImage.DOFade(0f, 0.5f).OnComplete(() => {
            _fadeImage.gameObject.SetActive(false);
            _pages.GetChild(currentPage).GetChild(0).GetComponent<Animator>().SetBool("IsStart", true);
        });
    }

    /// <summary>
    /// Escape closes the after-story popup if it is open; otherwise it leaves the book, so one
    /// press never does both.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (_afterStoryPopup.activeSelf) {
                _afterStoryPopup.GetComponent<AfterStoryPopup>().CloseButton();
            } else {
                CloseButtonEvent();
            }
        }
    }

    /// <summary>
    /// Called once from Start; calling it again would add duplicate listeners, and each click would
    /// then fire twice.
    /// </summary>
    private void SetUIEvents() {
        _closeButton.onClick.AddListener(CloseButtonEvent);
        _prevButton.onClick.AddListener(PrevButtonEvent);
        _nextButton.onClick.AddListener(NextButtonEvent);
        _afterStoryButton.onClick.AddListener(AfterStoeyButtonEvent);
    }

    /// <summary>
    /// Refreshes everything that depends on currentPage and must run after every change of page.
    /// Title and body are read from the container by the page id and the current language, and they
    /// stay empty for maps not yet cleared.
    /// </summary>
    private void SetPage() {
        // Switches on the pagination toggle whose index matches the current page.
        _paination.GetChild(currentPage).GetComponent<Toggle>().isOn = true;

        // int.Parse throws if a page's first child is not named with a plain integer.
        if (UserDatabase.userData.mapData[int.Parse(_pages.GetChild(currentPage).GetChild(0).name)].bClear) {
            _storyTitleText.text = Singleton<ImageInfoManager>.Instance.bigImageInfoContainer[int.Parse(_pages.GetChild(currentPage).GetChild(0).name)].name[Singleton<ImageInfoManager>.Instance.language];
            _storyBodyText.text = Singleton<ImageInfoManager>.Instance.bigImageInfoContainer[int.Parse(_pages.GetChild(currentPage).GetChild(0).name)].contents[Singleton<ImageInfoManager>.Instance.language];
        } else {
            _storyTitleText.text = string.Empty;
            _storyBodyText.text = string.Empty;
        }
        
        // Shown as one-based; for example, currentPage 0 with 12 pages displays "1/12".
        _pageText.text = string.Format("{0}/{1}", currentPage+1, _pages.childCount);

        // The after-story button is offered only on the pages with ids 10008, 20006 and 30004, and
        // only once that map is cleared; on every other page it is hidden.
        if (_pages.GetChild(currentPage).GetChild(0).name.Equals("10008") || _pages.GetChild(currentPage).GetChild(0).name.Equals("20006") || _pages.GetChild(currentPage).GetChild(0).name.Equals("30004")) {
            if (UserDatabase.userData.mapData[int.Parse(_pages.GetChild(currentPage).GetChild(0).name)].bClear) {
                _afterStoryButton.gameObject.SetActive(true);
            } else {
                _afterStoryButton.gameObject.SetActive(false);
            }
        } else {
            _afterStoryButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// DOKill stops any fade still running, so rapid paging restarts from opaque black. The image
    /// then fades out over 0.2 s before the new page's animator gets IsStart.
    /// </summary>
    private void PlayIllust() {
        _effectImage.DOKill();
        _effectImage.color = Color.black;
        _effectImage.DOFade(0f, 0.2f).OnComplete(() => {
            _pages.GetChild(currentPage).GetChild(0).GetComponent<Animator>().SetBool("IsStart", true);
        });
    }

    /// <summary>
    /// Does nothing beyond the click sound on the last page. Otherwise it clears IsStart on the
    /// page being left, hides it, shows the next page, then replays the illustration and refreshes
    /// the texts and buttons.
    /// </summary>
    public void NextButtonEvent() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        if (currentPage < _pages.childCount - 1) {
            // Resetting the flag on the outgoing page leaves it false, so the page starts its
            // animation again when PlayIllust sets it on a later visit.
            _pages.GetChild(currentPage).GetChild(0).GetComponent<Animator>().SetBool("IsStart", false);
            _pages.GetChild(currentPage).gameObject.SetActive(false);

            currentPage++;

            _pages.GetChild(currentPage).gameObject.SetActive(true);
            PlayIllust();
            SetPage();
        }
    }

    /// <summary>
    /// Mirror of NextButtonEvent that stops at page 0. It is public because TouchSlide calls it on
    /// a rightward swipe.
    /// </summary>
    public void PrevButtonEvent() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        if (currentPage > 0) {
            _pages.GetChild(currentPage).GetChild(0).GetComponent<Animator>().SetBool("IsStart", false);
            _pages.GetChild(currentPage).gameObject.SetActive(false);

            currentPage--;

            _pages.GetChild(currentPage).gameObject.SetActive(true);
            PlayIllust();
            SetPage();
        }
    }

    /// <summary>
    /// Opens the popup, then sets its description from the current page id and the language. A
    /// language not listed in a switch leaves DescString as it was.
    /// </summary>
    private void AfterStoeyButtonEvent() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        _afterStoryPopup.gameObject.SetActive(true);
        _afterStoryPopup.GetComponent<Popup>().Open();

        // Text for page 10008, one case per supported language.
        if (_pages.GetChild(currentPage).GetChild(0).name.Equals("10008")) {
            switch (Singleton<ImageInfoManager>.Instance.language) {
                case SystemLanguage.Korean:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*꿈지기가 보낸 파랑새는 소녀의 행복을 의미합니다.*\n" +
                        "소녀는 다른 이에게 자신이 가진 행복을 나눠 줌으로써 어둠에 대한 두려움을 이겨냈습니다.";
                break;

                case SystemLanguage.English:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*The bluebird sent by the Dream Watcher represents the girl's happiness.*\n" +
                        "The girl was able to conquer her fear of darkness by sharing her happiness with others.";
                break;

                case SystemLanguage.Japanese:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*夢守りが送った「青い鳥」は少女の 幸せを意味します。*\n" +
                        "少女は他人に自分が持っている幸せを分け与えることで闇に対する恐れに打ち勝ちました。";
                break;

                case SystemLanguage.German:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*Der vom Traumwächter gesandte blaue Vogel symbolisiert die Freude des Mädchens.*\n" +   
                        "Das Mädchen konnte seine Angst vor der Dunkelheit besiegen, indem es seine Freude mit anderen teilte.";
                break;

                case SystemLanguage.French:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*L'oiseau bleu envoyé par l'Observateur de Rêves représente le bonheur de la jeune fille.*\n" +
                        "La fille a réussi à vaincre sa peur de l'obscurité en partageant son bonheur avec les autres.";
                break;

                case SystemLanguage.Spanish:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*El azulejo enviado por el Vigilante del Sueño representa la felicidad de la niña.*\n" +
                        "La niña pudo vencer su miedo a la oscuridad al compartir su felicidad con los demás.";
                break;

                case SystemLanguage.Russian:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "*Синяя птица, посланная Смотрителем Снов, представляет счастье девочки.*\n" +
                        "Девочка смогла победить свой страх темноты, разделив свою радость с окружающими.";
                break;
            }
        } else if (_pages.GetChild(currentPage).GetChild(0).name.Equals("20006")) {
            switch (Singleton<ImageInfoManager>.Instance.language) {
                case SystemLanguage.Korean:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "소녀는 자신에 손에 들린 행복만으로는 불안해하며 "
                        + "더 많은 행복을 손에 넣기 원했지만 오히려 바라면 바랄수록 자신의 의지와는 반대로 "
                        + "더욱 불안해져갔습니다. "
                        + "하지만 곧 소녀는 욕심부릴 필요 없이 자신에게 주어진 행복만으로도 "
                        + "충분히 앞으로 나아갈 수 있다는 것을 깨달았습니다.";
                break;

                case SystemLanguage.English:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "The girl was holding happiness in her hands, but she grew restless as time went on. "
                        + "The more she desires, the more her anxiety grew. However, the girl soon realized that she doesn't need more happiness. " 
                        + "She realized that she had enough happiness in her hands to keep moving forward.";
                break;

                case SystemLanguage.Japanese:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "少女は自分が手に入れた幸せだけでは不安になりもっと多くの幸せを手に入れることを願いました。 "
                        + "しかし願えば願うほど自分の意思とは反対にもっと不安になっていきました。 "
                        + "しかしすぐに少女は疑う必要はなく自分に与えられた幸せだけで充分に前に進めることを悟りました。";
                break;

                case SystemLanguage.German:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "Das Mädchen hielt Freude in seinen Händen, aber im Laufe der Zeit wurde es unruhig. "
                        + "Je mehr Freude es sich wünschte, desto unruhiger wurde es. "
                        + "Doch das Mädchen merkte schon bald, dass es gar nicht noch mehr Freude brauchte. " 
                        + "Es erkannte, dass es genug Freude in den Händen hielt, um weiterzugehen.";
                break;

                case SystemLanguage.French:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "La fille tenait le bonheur dans ses mains, mais elle est devenue agitée avec le temps. " 
                        + "Plus elle désire, plus son inquiétude grandit. " 
                        + "Cependant, elle réalise vite qu'elle n'a pas besoin de plus de bonheur. " 
                        + "Elle se rend compte qu'elle avait assez de bonheur dans ses mains pour continuer à avancer.";
                break;

                case SystemLanguage.Spanish:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "La niña tenía la felicidad entre sus manos pero comenzó a inquietarse a medida que pasaba el tiempo. "
                        + "Más deseaba, más crecía su ansiedad. Sin embargo, la niña pronto se dio cuenta de que no necesitaba más felicidad. "
                        + "Se dio cuenta de que tenía suficiente felicidad en sus manos para avanzar.";
                break;

                case SystemLanguage.Russian:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = 
                        "Девочка держала счастье в своих руках, но время шло, и она становилась все тревожнее. "
                        + "Чем больше она желала, тем более беспокойной она становилась. "
                        + "Но вскоре девочка осознала, что больше счастья ей не требовалось. "
                        + "Она поняла, что ей достаточно счастья в своих руках, чтобы продолжать двигаться вперед.";
                break;
            }
        } else if (_pages.GetChild(currentPage).GetChild(0).name.Equals("30004")) {
            switch (Singleton<ImageInfoManager>.Instance.language) {
                case SystemLanguage.Korean:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "꿈지기는 꿈을 통해서 소녀가 자신이 두려워하는 불행을 극복하고 성장하길 바라며 계속 계속 지켜보고 있었습니다.";
                break;

                case SystemLanguage.English:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "The Dream Watcher has been watching her all along, wishing her to overcome her fears and grow up to her full potential.";
                break;

                case SystemLanguage.Japanese:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "夢守りは夢を通して少女自身が恐れている不幸を克服し成長することを願いながらいつまでもずっと見守っていたのです。";
                break;

                case SystemLanguage.German:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "Der Traumwächter hatte es die ganze Zeit beobachtet und gehofft, dass es seine Angst besiegen und seine Stärke entdecken würde.";
                break;

                case SystemLanguage.French:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "L'Observateur des Rêves la regardait depuis le début, lui souhaitant de surmonter ses peurs et de grandir à son plein potentiel.";
                break;

                case SystemLanguage.Spanish:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "El Vigilante del Sueño la había estado observando todo el camino, desenado que superara sus miedos y alcanzara todo su potencial.";
                break;

                case SystemLanguage.Russian:
                    _afterStoryPopup.GetComponent<AfterStoryPopup>().DescString = "Смотритель Снов наблюдал за ней с самого начала, желая ей преодолеть свои страхи и проявить всю свою силу и смелость.";
                break;
            }
        }
    }

    /// <summary>
    /// The old PrevSceneName is read before it is overwritten, so the book returns to the scene
    /// that opened it while that scene sees the book as its predecessor.
    /// </summary>
    private void CloseButtonEvent() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        var beforeSceneName = Singleton<GameManager>.Instance.PrevSceneName;
        Singleton<GameManager>.Instance.PrevSceneName = SceneManager.GetActiveScene().name;

        // The fade image was disabled at the end of Start's fade-in, so it must be re-enabled
        // before it can fade to opaque.
        _fadeImage.gameObject.SetActive(true);
        // The scene loads only after the 0.5 s fade to opaque completes.
        _fadeImage.DOFade(1f, 0.5f).OnComplete(() => {
            SceneManager.LoadScene(beforeSceneName);
        });
    }
}
