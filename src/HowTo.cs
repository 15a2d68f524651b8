/*
 * A step-by-step guide in which exactly one GameObject in steps is visible, chosen by curPage. The
 * next button runs Next for paging and NextButton for the click sound; the previous button does
 * both in PrevButton. Leaving, by Escape or CloseBotton, routes through Close, which reads the
 * Intro PlayerPrefs key and GameManager.DestSceneName to pick the scene to load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class HowTo : UIManager {
    [Header("HowTo")]
    [SerializeField]
    private GameObject[] steps;
    [SerializeField]
    private Button prevButton;
    public Sprite[] prevButtonSprites;
    [SerializeField]
    private Button nextButton;
    public Sprite[] nextButtonSprites;
    private int curPage;

    public Action checkAnswer;

    public Dictionary<SystemLanguage, string> languageDirectory = new Dictionary<SystemLanguage, string>() {
        {SystemLanguage.Korean, "kr"},
        {SystemLanguage.English, "en"},
        {SystemLanguage.Japanese, "jp"},
        {SystemLanguage.German, "de"},
        {SystemLanguage.French, "fr"},
        {SystemLanguage.Spanish, "es"},
        {SystemLanguage.Russian, "ru"},
    };

    // Start is called before the first frame update
    private void Start() {
        // Scales the drag threshold with screen density, for example 454 dpi gives (int)(0.5 * 454
        // / 4.54) = 50 pixels.
        EventSystem.current.pixelDragThreshold = (int)( 0.5f * Screen.dpi / 4.54f );
        
        prevButton.onClick.AddListener(PrevButton);

        // Two listeners on one button: Next changes the page and NextButton plays the sound, so
        // the sound plays even on the last step.
        nextButton.onClick.AddListener(Next);
        nextButton.onClick.AddListener(NextButton);

        SetPage();

        // An Intro value of 1 is promoted to 2, so Close then heads for the destination scene
        // instead of Main.
        if (PlayerPrefs.GetInt("Intro") == 1) {
            PlayerPrefs.SetInt("Intro", 2);
        }
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            CloseBotton();
        }
    }

    public void Next() {
        if (curPage < steps.Length - 1) {
            curPage++;
            SetPage();
        }
    }

    public void NextButton() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");

    }

    private void PrevButton() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        if (curPage > 0) {
            curPage--;
            SetPage();
        }
    }

    /// <summary>
    /// With Intro at 2, a destination of Chapter2 or Chapter3 loads Chapter1, Chapter5 loads
    /// Chapter4, Chapter7 loads Chapter6, and any other name loads as is. Any other Intro value
    /// loads Main.
    /// </summary>
    private void Close() {
        if (PlayerPrefs.GetInt("Intro") == 2) {
            if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter2")
                || Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter3")) {
                SceneManager.LoadScene("Chapter1");
            } else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter5")) {
                SceneManager.LoadScene("Chapter4");
            } else if (Singleton<GameManager>.Instance.DestSceneName.Equals("Chapter7")) {
                SceneManager.LoadScene("Chapter6");
            } else {
                SceneManager.LoadScene(Singleton<GameManager>.Instance.DestSceneName);
            }
        } else {
            SceneManager.LoadScene("Main");
        }
    }

    public void CloseBotton() {
        Singleton<SoundManager>.Instance.PlaySFX("Button");
        Close();
    }

    /// <summary>
    /// Activates only the step at curPage and deactivates all the others.
    /// </summary>
    private void SetPage() {
        for (int i = 0; i < steps.Length; i++) {
            steps[i].SetActive(i == curPage);
        }
    }
}
